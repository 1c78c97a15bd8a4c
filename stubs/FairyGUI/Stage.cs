// Stand-in for FairyGUI's Stage, events, Timers and GTween: one hidden GameObject whose MonoBehaviour ticks
// timers, tweens, transitions and movie clips each frame on unscaled time (so the UI runs while the game
// is paused) and passes the finger to the object under it, the "Stage Camera", EventListener/EventContext,
// Timers.inst and GTweener.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    internal interface ITick
    {
        // Returns false when finished; the stage then drops it.
        bool Tick(float dt);
    }

    internal sealed class StageTicker : MonoBehaviour
    {
        void Update() => StageHub.Tick(Time.unscaledDeltaTime);
    }

    internal static class StageHub
    {
        static GameObject root, camera;
        static readonly List<ITick> ticking = new List<ITick>();

        static StageHub() { Engine.OnReset += Reset; }

        internal static GameObject Root { get { Ensure(); return root; } }

        internal static void Ensure()
        {
            if (root) return;
            root = new GameObject("[FairyGUI.Stage]");
            root.AddComponent<StageTicker>();
            UnityEngine.Object.DontDestroyOnLoad(root);
        }

        internal static void EnsureCamera()
        {
            Ensure();
            if (camera) return;
            camera = new GameObject("Stage Camera");
            var cam = camera.AddComponent<Camera>();
            cam.orthographic = true;
            cam.depth = 1;
            UnityEngine.Object.DontDestroyOnLoad(camera);
        }

        internal static void Start(ITick t)
        {
            Ensure();
            if (!ticking.Contains(t)) ticking.Add(t);
        }

        internal static void Stop(ITick t) => ticking.Remove(t);

        internal static void Tick(float dt)
        {
            Touch();
            Timers.current?.Tick(dt);
            foreach (var t in ticking.ToArray())
            {
                if (!ticking.Contains(t)) continue;
                bool alive;
                try { alive = t.Tick(dt); }
                catch (Exception ex) { Engine.LogException(ex); alive = false; }
                if (!alive) ticking.Remove(t);
            }
            Swipe();
        }

        static GObject touched;

        // The finger (the host's touches, as Input reports them) on the UI: when it goes down, touch begin goes to
        // the object under it (the screen's y turned to FairyGUI's top-down y, in design units); when it lifts,
        // touch end goes to that object, and a click too if the finger lifts over it.
        static void Touch()
        {
            bool down = Input.GetMouseButtonDown(0);
            if (GRoot.current == null || !down && !Input.GetMouseButtonUp(0)) return;
            Vector3 m = Input.mousePosition;
            GObject at = GRoot.current.HitTest(new Vector2(m.x, Screen.height - m.y) / GRoot.contentScaleFactor);
            if (down) { touched = at; at?.TouchBegin(); return; }
            var target = touched;
            touched = null;
            if (target == null || target.isDisposed) return;
            target.TouchEnd();
            if (at == target) target.Click();
        }

        // A fresh player: the root, packages and timers are forgotten (Engine.Reset already dropped the objects).
        static void Reset()
        {
            root = camera = null;
            touched = null;
            ticking.Clear();
            GRoot.Forget();
            UIPackage.Forget();
            Timers.current = null;
        }

        internal static void Call(Action a)
        {
            try { a(); } catch (Exception ex) { Engine.LogException(ex); }
        }

        // A finger dragged across a list moves its scroll pane with it, as a touch scrolls a FairyGUI list.
        static GList swiped;
        static Vector2 lastTouch;

        static void Swipe()
        {
            if (!Input.GetMouseButton(0)) { swiped = null; return; }
            var p = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) / GRoot.contentScaleFactor;
            if (Input.GetMouseButtonDown(0)) swiped = ListAt(GRoot.inst, p);
            else if (swiped != null && !swiped.isDisposed)
            {
                var pane = swiped.scrollPane;
                pane.SetPos(pane.posX - (swiped.horizontal ? p.x - lastTouch.x : 0), pane.posY - (swiped.horizontal ? 0 : p.y - lastTouch.y));
            }
            lastTouch = p;
        }

        // The topmost shown list under a point given in com's own coordinates.
        static GList ListAt(GComponent com, Vector2 p)
        {
            for (int i = com.numChildren - 1; i >= 0; i--)
            {
                var c = com.GetChildAt(i);
                if (!c.visible) continue;
                var local = p - c.xy;
                if (c is GList list) { if (local.x >= 0 && local.y >= 0 && local.x <= c.width && local.y <= c.height) return list; }
                else if (c is GComponent sub && ListAt(sub, local) is GList found) return found;
            }
            return null;
        }
    }

    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);

    public class EventContext
    {
        public object sender { get; internal set; }
        public object data;
    }

    public class EventListener
    {
        readonly object owner;
        readonly List<Delegate> callbacks = new List<Delegate>();

        public EventListener(object owner) { this.owner = owner; }

        // Adding a callback that is already there does not add it twice.
        public void Add(EventCallback0 callback) => AddDelegate(callback);
        public void Add(EventCallback1 callback) => AddDelegate(callback);
        public void Remove(EventCallback0 callback) => callbacks.Remove(callback);
        public void Set(EventCallback0 callback) { callbacks.Clear(); AddDelegate(callback); }
        public void Clear() => callbacks.Clear();

        void AddDelegate(Delegate d) { if (d != null && !callbacks.Contains(d)) callbacks.Add(d); }

        public bool Call() => Dispatch(null);

        internal bool Dispatch(object data)
        {
            if (callbacks.Count == 0) return false;
            var context = new EventContext { sender = owner, data = data };
            foreach (var d in callbacks.ToArray())
            {
                if (d is EventCallback1 c1) c1(context);
                else ((EventCallback0)d)();
            }
            return true;
        }
    }

    public delegate void TimerCallback(object param);

    public class Timers
    {
        internal static Timers current;
        public static Timers inst { get { StageHub.Ensure(); return current ??= new Timers(); } }

        sealed class Item
        {
            public float interval; public int repeat, done, addedFrame;
            public TimerCallback callback; public object param;
            public double elapsed;
        }
        readonly List<Item> items = new List<Item>();

        public void Add(float interval, int repeat, TimerCallback callback) => Add(interval, repeat, callback, null);

        // repeat 0 or less runs until removed, n runs n times. Adding a callback again restarts it with the new settings.
        public void Add(float interval, int repeat, TimerCallback callback, object callbackParam)
        {
            if (callback == null) { Debug.LogWarning("timer callback is null, " + interval + "," + repeat); return; }
            var item = items.Find(i => i.callback.Equals(callback));
            if (item == null) { item = new Item { callback = callback }; items.Add(item); }
            item.interval = Math.Max(0f, interval);
            item.repeat = repeat;
            item.param = callbackParam;
            item.elapsed = 0;
            item.done = 0;
            item.addedFrame = Time.frameCount;
        }

        public void AddUpdate(TimerCallback callback, object callbackParam) => Add(0, 0, callback, callbackParam);
        public void Remove(TimerCallback callback) => items.RemoveAll(i => i.callback.Equals(callback));

        // Fires each timer at most once a frame; a timer added during a frame starts counting on the next one.
        internal void Tick(float dt)
        {
            foreach (var item in items.ToArray())
            {
                if (!items.Contains(item) || item.addedFrame == Time.frameCount) continue;
                item.elapsed += dt;
                if (item.elapsed + 1e-5 < item.interval) continue;
                item.elapsed = Math.Min(item.elapsed - item.interval, item.interval);
                if (item.repeat > 0 && ++item.done >= item.repeat) items.Remove(item);
                StageHub.Call(() => item.callback(item.param));
            }
        }
    }

    public enum EaseType { Linear, QuadOut }

    public delegate void GTweenCallback();
    public delegate void GTweenCallback1(GTweener tweener);

    // Moves a value from its start to its end over the duration (on unscaled time), then calls its completion.
    public class GTweener : ITick
    {
        readonly GObject target;
        readonly Action<float> apply;
        readonly float duration;
        readonly int startFrame;
        float elapsed;
        EaseType ease = EaseType.QuadOut;
        GTweenCallback onComplete0;
        GTweenCallback1 onComplete1;
        bool killed;

        internal GTweener(GObject target, float duration, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.apply = apply;
            startFrame = Time.frameCount;
            StageHub.Start(this);
        }

        public GTweener SetEase(EaseType value) { ease = value; return this; }
        public GTweener OnComplete(GTweenCallback callback) { onComplete0 = callback; onComplete1 = null; return this; }
        public GTweener OnComplete(GTweenCallback1 callback) { onComplete1 = callback; onComplete0 = null; return this; }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            killed = true;
            StageHub.Stop(this);
            if (complete) Finish();
        }

        bool ITick.Tick(float dt)
        {
            if (killed) return false;
            if (target != null && target.isDisposed) { killed = true; return false; }
            if (Time.frameCount == startFrame) return true;
            elapsed += dt;
            if (elapsed < duration) { apply(Ease(elapsed / duration)); return true; }
            killed = true;
            Finish();
            return false;
        }

        void Finish()
        {
            apply(1f);
            onComplete0?.Invoke();
            onComplete1?.Invoke(this);
        }

        float Ease(float t) => ease == EaseType.Linear ? t : -t * (t - 2f);
    }
}
