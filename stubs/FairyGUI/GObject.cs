// Stand-in for FairyGUI's GObject/GComponent/GRoot and their parts (DisplayObject, GoWrapper, Controller,
// Transition, relations): a tree of UI objects that keeps position, size, scale, visibility and events;
// it draws nothing. SimulateClick does what a finger tap does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public enum RelationType { Size }

    public class UIContentScaler
    {
        public enum ScreenMatchMode { MatchWidthOrHeight, MatchWidth, MatchHeight }
    }

    public struct Margin
    {
        public int left, right, top, bottom;
    }

    // The native object behind a GObject. Its GameObject is made on first use, under the hidden stage object.
    public class DisplayObject
    {
        GameObject go;
        string displayName = "";

        public string name
        {
            get => displayName;
            set { displayName = value ?? ""; if (go) go.name = displayName; }
        }

        public GameObject gameObject
        {
            get
            {
                if (go == null && !isDisposed)
                {
                    go = new GameObject(displayName);
                    go.transform.SetParent(StageHub.Root.transform, false);
                }
                return go;
            }
        }

        public bool isDisposed { get; private set; }

        public virtual void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;
            if (go) UnityEngine.Object.Destroy(go);
        }
    }

    // Wraps a GameObject (a particle or spine effect) so it can sit in the UI: it becomes a child of the wrapper.
    public class GoWrapper : DisplayObject
    {
        public GoWrapper(GameObject go)
        {
            name = "GoWrapper";
            if (go) go.transform.SetParent(gameObject.transform, false);
        }
    }

    public class GObject
    {
        public string name = "";
        public object data;
        float _x, _y, _z, _width = 100, _height = 100, _rotation, _alpha = 1;
        Vector2 _scale = Vector2.one, _pivot;
        bool _visible = true;
        EventListener _onClick, _onTouchBegin, _onTouchEnd;
        List<GObject> dependents; // objects related to this one's size (AddRelation on them)
        internal GGroup groupRef;
        internal GObject loaderOwner; // a GLoader's content: reaches the stage through its loader
        public string resourceURL { get; internal set; } // ui://pkg/item of a built component

        public GObject() { displayObject = new DisplayObject(); }

        public GComponent parent { get; internal set; }
        public DisplayObject displayObject { get; internal set; }
        public bool isDisposed { get; private set; }
        public GGroup group => groupRef;

        public float x { get => _x; set => SetXY(value, _y); }
        public float y { get => _y; set => SetXY(_x, value); }
        public Vector3 position { get => new Vector3(_x, _y, _z); set { _z = value.z; SetXY(value.x, value.y); } }
        public Vector2 xy { get => new Vector2(_x, _y); set => SetXY(value.x, value.y); }
        public void SetXY(float xv, float yv) { _x = xv; _y = yv; }

        public float width { get => _width; set => SetSize(value, _height); }
        public float height { get => _height; set => SetSize(_width, value); }

        public virtual void SetSize(float wv, float hv)
        {
            if (wv < 0) wv = 0;
            if (hv < 0) hv = 0;
            float dw = wv - _width, dh = hv - _height;
            if (dw == 0 && dh == 0) return;
            _width = wv; _height = hv;
            if (dependents != null)
                foreach (var d in dependents.ToArray())
                    if (d.isDisposed) dependents.Remove(d); else d.SetSize(d._width + dw, d._height + dh);
            (parent as GList)?.Relayout();
        }

        public float rotation { get => _rotation; set => _rotation = value; }
        public Vector2 scale { get => _scale; set => _scale = value; }
        public void SetScale(float sx, float sy) => _scale = new Vector2(sx, sy);
        public void SetPivot(float px, float py) => _pivot = new Vector2(px, py);
        public float alpha { get => _alpha; set => _alpha = Mathf.Clamp01(value); }

        internal Controller gear; // a view's gear: shown only on these pages of a controller of its component
        internal string[] gearPages;

        // Its own flag and, with a gear, whether the controller is on one of the pages it shows on.
        public bool visible
        {
            get => _visible && (gear == null || Array.IndexOf(gearPages, gear.selectedPage) >= 0);
            set { if (_visible == value) return; _visible = value; (parent as GList)?.Relayout(); }
        }
        public bool touchable { get; set; } = true;
        public virtual bool grayed { get; set; }
        // As in FairyGUI: disabling grays the object and stops it taking touches.
        public bool enabled { get => !grayed && touchable; set { grayed = !value; touchable = value; } }

        public virtual string text { get => null; set { } }

        public EventListener onClick => _onClick ??= new EventListener(this);
        public EventListener onTouchBegin => _onTouchBegin ??= new EventListener(this);
        public EventListener onTouchEnd => _onTouchEnd ??= new EventListener(this);

        internal GObject Up => (GObject)parent ?? loaderOwner;

        // On the stage when the chain of parents (or loaders) reaches GRoot.
        public bool onStage
        {
            get
            {
                GObject o = this;
                while (o.Up != null) o = o.Up;
                return !isDisposed && o == GRoot.current;
            }
        }

        public void AddRelation(GObject target, RelationType relationType)
        {
            if (target == null || target == this) return;
            target.dependents ??= new List<GObject>();
            if (!target.dependents.Contains(this)) target.dependents.Add(this);
        }

        public GTweener TweenMove(Vector2 endValue, float duration)
        {
            Vector2 start = xy;
            return new GTweener(this, duration, t => SetXY(start.x + (endValue.x - start.x) * t, start.y + (endValue.y - start.y) * t));
        }

        public GTweener TweenScale(Vector2 endValue, float duration)
        {
            Vector2 start = scale;
            return new GTweener(this, duration, t => SetScale(start.x + (endValue.x - start.x) * t, start.y + (endValue.y - start.y) * t));
        }

        public GTweener TweenRotate(float endValue, float duration)
        {
            float start = rotation;
            return new GTweener(this, duration, t => rotation = start + (endValue - start) * t);
        }

        public void RemoveFromParent() => parent?.RemoveChild(this);

        public virtual void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;
            RemoveFromParent();
            displayObject?.Dispose();
            dependents = null;
        }

        public GComponent asCom => this as GComponent;
        public GButton asButton => this as GButton;
        public GLabel asLabel => this as GLabel;
        public GProgressBar asProgress => this as GProgressBar;
        public GTextField asTextField => this as GTextField;
        public GRichTextField asRichTextField => this as GRichTextField;
        public GTextInput asTextInput => this as GTextInput;
        public GImage asImage => this as GImage;
        public GLoader asLoader => this as GLoader;
        public GList asList => this as GList;
        public GGraph asGraph => this as GGraph;
        public GGroup asGroup => this as GGroup;

        // What a tap on this object does: touch begin and end, a check button flips, then the click goes to
        // the object and bubbles up its ancestors; passing through a list it also fires the list's onClickItem
        // with the item. Null once it has acted; else why nothing happens: it or an ancestor is hidden (itself or
        // with its group) or not touchable, or it is not on the stage.
        public string SimulateClick()
        {
            for (GObject o = this; o != null; o = o.Up)
            {
                string which = o == this ? "is" : "is under " + o.name + ", which is";
                if (!o.visible || !o.touchable) return which + " hidden or not touchable";
                if (o.groupRef != null && !o.groupRef.IsGroupShown()) return which + " hidden with its group " + o.groupRef.name;
            }
            if (!onStage) return "is not on the stage";
            TouchBegin();
            TouchEnd();
            Click();
            return null;
        }

        internal void TouchBegin() => Bubble(o => o._onTouchBegin);
        internal void TouchEnd() => Bubble(o => o._onTouchEnd);

        internal void Click()
        {
            if (this is GButton b && b.checkMode) b.selected = !b.selected;
            GObject prev = null;
            for (GObject o = this; o != null && !o.isDisposed; prev = o, o = o.Up)
            {
                if (o is GList list && prev != null && prev.parent == list) list.ClickItem(prev);
                o._onClick?.Call();
            }
        }

        // Whether a point in the parent's coordinates is inside this object's rect.
        internal bool Contains(Vector2 p) => p.x >= _x && p.y >= _y && p.x < _x + _width && p.y < _y + _height;

        void Bubble(Func<GObject, EventListener> pick)
        {
            for (GObject o = this; o != null && !o.isDisposed; o = o.Up) pick(o)?.Call();
        }

        public override string ToString() => GetType().Name + " '" + name + "'";
    }

    public class GComponent : GObject
    {
        readonly List<GObject> children = new List<GObject>();
        readonly List<Controller> controllers = new List<Controller>();
        readonly List<Transition> transitions = new List<Transition>();

        public int numChildren => children.Count;
        public List<Controller> Controllers => controllers;
        public ScrollPane scrollPane { get; internal set; }

        public GObject AddChild(GObject child) => AddChildAt(child, children.Count);

        public virtual GObject AddChildAt(GObject child, int index)
        {
            if (child == null) throw new ArgumentNullException(nameof(child));
            if (index < 0 || index > children.Count) throw new ArgumentOutOfRangeException(nameof(index), "Invalid child index");
            if (child.parent == this) { children.Remove(child); index = Math.Min(index, children.Count); }
            else child.parent?.RemoveChild(child);
            children.Insert(index, child);
            child.parent = this;
            child.loaderOwner = null;
            return child;
        }

        public GObject RemoveChild(GObject child)
        {
            int i = children.IndexOf(child);
            if (i >= 0) RemoveChildAt(i);
            return child;
        }

        public virtual GObject RemoveChildAt(int index)
        {
            if (index < 0 || index >= children.Count) throw new ArgumentOutOfRangeException(nameof(index), "Invalid child index");
            var child = children[index];
            children.RemoveAt(index);
            child.parent = null;
            return child;
        }

        public GObject GetChild(string name) => children.Find(c => c.name == name);

        public GObject GetChildAt(int index)
        {
            if (index < 0 || index >= children.Count) throw new ArgumentOutOfRangeException(nameof(index), "Invalid child index " + index + " in " + this);
            return children[index];
        }

        public int GetChildIndex(GObject child) => children.IndexOf(child);

        // An opaque component takes touches on its empty area; a touch on the empty area of one that is not goes
        // through to what lies below. A view file's components are opaque unless it says opaque="false"; one made
        // in code (a layer, the root) is not.
        internal bool opaque;

        // The object a finger at p (in this component's coordinates) lands on: the topmost shown, touchable child
        // under it (searching into components), else the component itself when it is opaque and p is inside it;
        // else null.
        internal GObject HitTest(Vector2 p)
        {
            for (int i = children.Count - 1; i >= 0; i--)
            {
                var c = children[i];
                if (!c.visible || !c.touchable || c.groupRef != null && !c.groupRef.IsGroupShown()) continue;
                var hit = c is GComponent com ? com.HitTest(p - c.xy) : c.Contains(p) ? c : null;
                if (hit != null) return hit;
            }
            return opaque && p.x >= 0 && p.y >= 0 && p.x < width && p.y < height ? this : null;
        }

        public Controller GetController(string name) => controllers.Find(c => c.name == name);
        public Transition GetTransition(string name) => transitions.Find(t => t.name == name);

        internal void AddController(Controller c) { c.parent = this; controllers.Add(c); }
        internal void AddTransition(Transition t) { t.owner = this; transitions.Add(t); }

        public override void Dispose()
        {
            if (isDisposed) return;
            foreach (var t in transitions) t.Stop(false, false);
            base.Dispose();
            foreach (var c in children.ToArray()) { c.parent = null; c.Dispose(); }
            children.Clear();
        }
    }

    public class GRoot : GComponent
    {
        internal static GRoot current;

        public static GRoot inst
        {
            get
            {
                if (current == null)
                {
                    StageHub.EnsureCamera();
                    current = new GRoot();
                }
                return current;
            }
        }

        // FairyGUI keeps this internal; the project's own code reads it, and it is always the same root as inst.
        internal static GRoot _inst => inst;

        internal static void Forget() => current = null;

        public static float contentScaleFactor { get; private set; } = 1f;

        GRoot()
        {
            name = "GRoot";
            displayObject.name = "GRoot";
            SetSize(Screen.width, Screen.height);
        }

        public void SetContentScaleFactor(int designResolutionX, int designResolutionY)
            => SetContentScaleFactor(designResolutionX, designResolutionY, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);

        // The root takes the screen size in design units: the screen divided by the scale the match mode picks.
        public void SetContentScaleFactor(int designResolutionX, int designResolutionY, UIContentScaler.ScreenMatchMode screenMatchMode)
        {
            float sx = (float)Screen.width / designResolutionX, sy = (float)Screen.height / designResolutionY;
            float scale = screenMatchMode == UIContentScaler.ScreenMatchMode.MatchWidth ? sx
                : screenMatchMode == UIContentScaler.ScreenMatchMode.MatchHeight ? sy : Math.Min(sx, sy);
            contentScaleFactor = scale;
            SetSize(Mathf.RoundToInt(Screen.width / scale), Mathf.RoundToInt(Screen.height / scale));
        }

        public override void Dispose() { } // the root lives as long as the player
    }

    public class Controller
    {
        readonly List<string> pages = new List<string>();
        int index;

        public string name;
        public GComponent parent { get; internal set; }

        internal Controller(string name, IEnumerable<string> pageNames)
        {
            this.name = name;
            pages.AddRange(pageNames);
        }

        public int selectedIndex
        {
            get => index;
            set
            {
                if (value < -1 || value >= pages.Count)
                    throw new ArgumentException("Invalid selected index " + value + " for controller '" + name + "' of " + parent + " (" + pages.Count + " pages)");
                index = value;
            }
        }

        public string selectedPage
        {
            get => index >= 0 && index < pages.Count ? pages[index] : null;
            set { int i = pages.IndexOf(value); selectedIndex = i < 0 ? 0 : i; }
        }
    }

    public delegate void PlayCompleteCallback();

    // A timed animation of its component. The stand-in keeps only its timing: it completes after
    // delay + times x duration (times < 0 loops until Stop), then calls its callback.
    public class Transition : ITick
    {
        public string name { get; }
        public float duration { get; }
        public GComponent owner { get; internal set; }
        public bool playing { get; private set; }
        int times, startFrame;
        float delay, elapsed;
        PlayCompleteCallback onComplete;

        internal Transition(string name, float duration) { this.name = name; this.duration = Math.Max(0f, duration); }

        public void Play() => Play(1, 0, null);
        public void Play(PlayCompleteCallback onComplete) => Play(1, 0, onComplete);
        public void Play(int times, float delay, PlayCompleteCallback onComplete)
        {
            Stop(true, false);
            this.times = times; this.delay = delay; this.onComplete = onComplete;
            elapsed = 0;
            startFrame = Time.frameCount;
            playing = true;
            StageHub.Start(this);
        }

        public void Stop() => Stop(true, false);
        public void Stop(bool setToComplete, bool processCallback)
        {
            if (!playing) return;
            playing = false;
            StageHub.Stop(this);
            var cb = onComplete;
            onComplete = null;
            if (processCallback) cb?.Invoke();
        }

        bool ITick.Tick(float dt)
        {
            if (!playing) return false;
            if (owner != null && owner.isDisposed) { playing = false; return false; }
            if (Time.frameCount == startFrame) return true;
            elapsed += dt;
            if (times < 0 || elapsed + 1e-5f < delay + times * duration) return true;
            playing = false;
            var cb = onComplete;
            onComplete = null;
            cb?.Invoke();
            return playing; // the callback may have played it again
        }
    }
}
