// Stand-in for FairyGUI's widgets: GButton, GLabel, GTextField/GRichTextField/GTextInput, GImage (NTexture),
// GLoader (MovieClip), GGraph, GGroup, GProgressBar, GList and its ScrollPane. They keep their state
// (texts, selection, values, items, scroll position) and draw nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class GTextField : GObject
    {
        string _text = "";
        public override string text { get => _text; set => _text = value ?? ""; }
    }

    public class GRichTextField : GTextField { }

    public class GTextInput : GTextField
    {
        EventListener _onChanged;
        public EventListener onChanged => _onChanged ??= new EventListener(this);
    }

    // A component whose title mirrors its "title" child when it has one.
    public class GLabel : GComponent
    {
        string _title = "";
        public string title
        {
            get => GetChild("title") is GObject t && !(t is GComponent) ? t.text : _title;
            set { _title = value ?? ""; if (GetChild("title") is GObject t && !(t is GComponent)) t.text = _title; }
        }
        public override string text { get => title; set => title = value; }
    }

    public class GButton : GLabel
    {
        bool _selected;
        internal bool checkMode; // mode="check" in the view file: a tap toggles selected
        public bool selected { get => _selected; set => _selected = value; }
    }

    public class GProgressBar : GComponent
    {
        public double value { get; set; }

        public GTweener TweenValue(double endValue, float duration)
        {
            double start = value;
            return new GTweener(this, duration, t => value = start + (endValue - start) * t);
        }
    }

    public class NTexture
    {
        public NTexture(Texture texture) { }
    }

    public class GImage : GObject
    {
        public NTexture texture { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class GGraph : GObject
    {
        // The graph shows the given native object instead of its own shape.
        public void SetNativeObject(DisplayObject obj) => displayObject = obj;
    }

    // Its members are siblings in the same component; hiding the group hides them.
    public class GGroup : GObject
    {
        internal bool IsGroupShown() => visible && (groupRef == null || groupRef.IsGroupShown());
    }

    // The clip a loader shows. SetPlaySettings(start, end, times, endAt) plays frames start..end (end -1 =
    // last) times times (0 = for ever), then rests on endAt and fires onPlayEnd. Frames come from the
    // package's <movieclip frames=".." interval=".."/> item; a clip with no frames does not play.
    public class MovieClip : DisplayObject, ITick
    {
        internal int frameCount;
        internal float interval = 0.1f;
        int start, end = -1, times, endAt = -1, cycles, playFrame;
        float elapsed;
        bool _playing = true, ended;
        EventListener _onPlayEnd;

        public EventListener onPlayEnd => _onPlayEnd ??= new EventListener(this);
        public int frame { get; set; }

        public bool playing
        {
            get => _playing;
            set { _playing = value; if (value) Schedule(); }
        }

        public void SetPlaySettings(int start, int end, int times, int endAt)
        {
            this.start = start; this.end = end; this.times = times; this.endAt = endAt;
            frame = start; cycles = 0; elapsed = 0; ended = false;
            Schedule();
        }

        internal void Reset(int frames, float frameInterval)
        {
            frameCount = frames; interval = frameInterval > 0 ? frameInterval : 0.1f;
            SetPlaySettings(0, -1, 0, -1);
        }

        void Schedule()
        {
            if (!_playing || ended || frameCount <= 0 || isDisposed) return;
            playFrame = Time.frameCount;
            StageHub.Start(this);
        }

        bool ITick.Tick(float dt)
        {
            if (!_playing || ended || frameCount <= 0 || isDisposed) return false;
            if (Time.frameCount == playFrame) return true;
            elapsed += dt;
            int last = end < 0 || end >= frameCount ? frameCount - 1 : end;
            while (elapsed + 1e-5f >= interval)
            {
                elapsed -= interval;
                if (frame < last) { frame++; continue; }
                cycles++;
                if (times > 0 && cycles >= times)
                {
                    ended = true;
                    frame = endAt < 0 ? last : Math.Min(endAt, frameCount - 1);
                    _onPlayEnd?.Call();
                    return !ended; // the handler may have set it playing again
                }
                frame = start;
            }
            return true;
        }
    }

    public class GLoader : GObject
    {
        string _url;
        public GLoader() { movieClip = new MovieClip(); }

        public MovieClip movieClip { get; }
        public GComponent component { get; private set; }

        // A ui:// url of a component builds that component as the content; of a movie clip, sets the clip's frames.
        public string url
        {
            get => _url;
            set
            {
                if (_url == value) return;
                _url = value;
                if (component != null) { component.loaderOwner = null; component.Dispose(); component = null; }
                movieClip.Reset(0, 0.1f);
                var item = UIPackage.FindItem(value, out var pkg);
                if (item == null) return;
                if (item.Name.LocalName == "movieclip")
                    movieClip.Reset(UIPackage.IntAttr(item, "frames", 1), UIPackage.FloatAttr(item, "interval", 0.1f));
                else if (UIPackage.IsComponentKind(item.Name.LocalName) && pkg.Build(item) is GComponent c)
                {
                    component = c;
                    c.loaderOwner = this;
                }
            }
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            base.Dispose();
            movieClip.Dispose();
            component?.Dispose();
        }
    }

    public class ScrollPane
    {
        readonly GList owner;
        float _posX, _posY;
        EventListener _onScroll, _onScrollEnd;

        internal ScrollPane(GList owner) { this.owner = owner; }

        public EventListener onScroll => _onScroll ??= new EventListener(this);
        public EventListener onScrollEnd => _onScrollEnd ??= new EventListener(this);
        public float posX { get => _posX; set => SetPos(value, _posY); }
        public float posY { get => _posY; set => SetPos(_posX, value); }

        // A jump to a new position: onScroll, then onScrollEnd. A looping list has no ends: it wraps around.
        internal void SetPos(float px, float py)
        {
            if (!owner.isLoop)
            {
                px = Mathf.Clamp(px, 0, Math.Max(0, owner.contentWidth - owner.viewWidth));
                py = Mathf.Clamp(py, 0, Math.Max(0, owner.contentHeight - owner.viewHeight));
            }
            else
            {
                if (owner.contentWidth > 0) px = (px % owner.contentWidth + owner.contentWidth) % owner.contentWidth;
                if (owner.contentHeight > 0) py = (py % owner.contentHeight + owner.contentHeight) % owner.contentHeight;
            }
            if (px == _posX && py == _posY) return;
            _posX = px; _posY = py;
            _onScroll?.Call();
            _onScrollEnd?.Call();
        }
    }

    public delegate void ListItemRenderer(int index, GObject item);

    // Items are laid out in one column (layout="row" in the view: one row) from the margin; invisible items keep
    // their place unless foldInvisibleItems. A virtual list keeps all its items real in this stand-in.
    public class GList : GComponent
    {
        readonly Dictionary<string, Stack<GObject>> pool = new Dictionary<string, Stack<GObject>>();
        bool _fold, layingOut;
        Margin _margin;
        EventListener _onClickItem;

        public GList() { scrollPane = new ScrollPane(this); }

        public string defaultItem;
        public ListItemRenderer itemRenderer;
        internal bool horizontal;
        internal bool isLoop;
        internal UIPackage package;
        internal float contentWidth, contentHeight;

        public EventListener onClickItem => _onClickItem ??= new EventListener(this);
        public Margin margin { get => _margin; set { _margin = value; Relayout(); } }
        public bool foldInvisibleItems { get => _fold; set { _fold = value; Relayout(); } }
        public float viewWidth => Math.Max(0, width - _margin.left - _margin.right);
        public float viewHeight => Math.Max(0, height - _margin.top - _margin.bottom);

        public void SetVirtualAndLoop() => isLoop = true;

        // Setting it adds items from the pool or returns the extra ones so there are exactly n, then renders each.
        public int numItems
        {
            get => numChildren;
            set
            {
                if (value < 0) value = 0;
                while (numChildren < value) { if (AddItemFromPool() == null) return; }
                while (numChildren > value) RemoveChildToPoolAt(numChildren - 1);
                RefreshVirtualList();
            }
        }

        public void RefreshVirtualList()
        {
            if (itemRenderer != null)
                for (int i = 0; i < numChildren; i++) itemRenderer(i, GetChildAt(i));
            Relayout();
        }

        public GObject GetFromPool(string url)
        {
            if (string.IsNullOrEmpty(url)) url = defaultItem;
            if (string.IsNullOrEmpty(url)) { Debug.LogError("FairyGUI: list '" + name + "' has no default item"); return null; }
            url = UIPackage.NormalizeURL(url, package);
            if (pool.TryGetValue(url, out var stack) && stack.Count > 0) return stack.Pop();
            return UIPackage.CreateObjectFromURL(url, package);
        }

        public void ReturnToPool(GObject obj)
        {
            string key = obj.resourceURL ?? defaultItem;
            if (key == null) { obj.Dispose(); return; }
            if (!pool.TryGetValue(key, out var stack)) pool[key] = stack = new Stack<GObject>();
            stack.Push(obj);
        }

        public GObject AddItemFromPool()
        {
            var obj = GetFromPool(null);
            return obj == null ? null : AddChild(obj);
        }

        public void RemoveChildToPoolAt(int index) { var c = RemoveChildAt(index); ReturnToPool(c); }

        public override GObject AddChildAt(GObject child, int index)
        {
            base.AddChildAt(child, index);
            Relayout();
            return child;
        }

        public override GObject RemoveChildAt(int index)
        {
            var c = base.RemoveChildAt(index);
            Relayout();
            return c;
        }

        internal void Relayout()
        {
            if (layingOut) return;
            layingOut = true;
            float pos = horizontal ? _margin.left : _margin.top, cross = 0;
            for (int i = 0; i < numChildren; i++)
            {
                var c = GetChildAt(i);
                if (_fold && !c.visible) continue;
                if (horizontal) { c.SetXY(pos, _margin.top); pos += c.width; cross = Math.Max(cross, c.height); }
                else { c.SetXY(_margin.left, pos); pos += c.height; cross = Math.Max(cross, c.width); }
            }
            contentWidth = horizontal ? pos - _margin.left : cross;
            contentHeight = horizontal ? cross : pos - _margin.top;
            layingOut = false;
        }

        // The first item reaching into the view, by the scroll position (-1 when empty).
        public int GetFirstChildInView()
        {
            float pos = horizontal ? scrollPane.posX + _margin.left : scrollPane.posY + _margin.top;
            for (int i = 0; i < numChildren; i++)
            {
                var c = GetChildAt(i);
                if (_fold && !c.visible) continue;
                if ((horizontal ? c.x + c.width : c.y + c.height) > pos + 0.001f) return i;
            }
            return numChildren > 0 && isLoop ? 0 : -1;
        }

        // Scrolls so the item starts the view (a looping list wraps the index around).
        public void ScrollToView(int index) => ScrollToView(index, false);
        public void ScrollToView(int index, bool ani)
        {
            if (numChildren == 0) return;
            if (isLoop) index = ((index % numChildren) + numChildren) % numChildren;
            var c = GetChildAt(index);
            if (horizontal) scrollPane.SetPos(c.x - _margin.left, scrollPane.posY);
            else scrollPane.SetPos(scrollPane.posX, c.y - _margin.top);
        }

        // Scrolls the least that shows the whole item: to its start when it begins before the view, so its end
        // meets the view's end when it ends after it.
        void ScrollIntoView(GObject c)
        {
            float pos = horizontal ? scrollPane.posX : scrollPane.posY, size = horizontal ? viewWidth : viewHeight;
            float start = horizontal ? c.x - _margin.left : c.y - _margin.top, end = start + (horizontal ? c.width : c.height);
            float to = start < pos ? start : end > pos + size ? end - size : pos;
            if (horizontal) scrollPane.SetPos(to, scrollPane.posY); else scrollPane.SetPos(scrollPane.posX, to);
        }

        // A tap on an item: a button item becomes the selected one and the item is scrolled into view, then
        // onClickItem with the item.
        internal void ClickItem(GObject item)
        {
            for (int i = 0; i < numChildren; i++)
                if (GetChildAt(i) is GButton b) b.selected = b == item;
            ScrollIntoView(item);
            _onClickItem?.Dispatch(item);
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            base.Dispose();
            foreach (var s in pool.Values) foreach (var o in s) o.Dispose();
            pool.Clear();
        }
    }
}
