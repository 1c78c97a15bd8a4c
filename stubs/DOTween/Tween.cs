// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence. A tween waits out its delay, then
// eases its value from the start (read when it begins) to the end over its duration, loop after loop
// (-1 = forever), sets exactly the end value when done and runs OnComplete. A Sequence lays tweens,
// intervals and callbacks on a timeline and plays them in order; a killed tween, or one whose Unity
// target was destroyed, stops.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public TweenCallback onComplete, onUpdate;
        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = DOTween.DefaultEase;
        internal bool autoKill = DOTween.defaultAutoKill, playing = true, killed, completed, started, ignoreTimeScale;
        internal Sequence parent;
        double elapsed;

        internal Tween() { }

        /// <summary>Number of loops, -1 for endless; a tween of no length plays once.</summary>
        internal int LoopCount => duration <= 0f ? 1 : loops < 0 ? -1 : Math.Max(1, loops);
        /// <summary>Its length inside a sequence (an endless nested tween counts once).</summary>
        internal float Span => delay + duration * Math.Max(1, LoopCount);

        internal abstract bool TargetGone();
        internal virtual void Startup() { }
        /// <summary>Shows the tween at local time (0..duration) of the given loop.</summary>
        internal abstract void Render(int loop, float local);

        internal void Tick(float dt)
        {
            if (!playing || completed || killed) return;
            if (TargetGone()) { killed = true; return; }
            elapsed += dt;
            if (elapsed < delay) return;
            Goto(elapsed - delay);
            if (completed && autoKill) killed = true;
        }

        /// <summary>Moves to a time past the delay, across loops; fires OnUpdate, and OnComplete on reaching the end.</summary>
        internal void Goto(double pos)
        {
            if (!started) { started = true; Startup(); }
            int n = LoopCount;
            bool done = n > 0 && pos >= duration * (double)n - 1e-6;
            int loop;
            float local;
            if (done) { loop = n - 1; local = duration; }
            else
            {
                pos = Math.Max(pos, 0.0);
                loop = (int)Math.Floor(pos / duration);
                local = Math.Min(duration, (float)(pos - loop * (double)duration));
            }
            Render(loop, local);
            DOTween.Invoke(onUpdate);
            if (done && !completed) { completed = true; DOTween.Invoke(onComplete); }
            else if (!done) completed = false;
        }

        internal float Progress(int loop, float local)
        {
            float t = duration > 0f ? local / duration : 1f;
            return loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - t : t;
        }
    }

    public abstract class Tweener : Tween { internal Tweener() { } }

    /// <summary>Tweens one value of type T through a getter and a setter.</summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly object target;
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T end;
        readonly Func<T, T, float, T> lerp;
        T start;

        internal TweenerCore(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target; this.getter = getter; this.setter = setter; this.end = end; this.duration = duration; this.lerp = lerp;
        }

        internal override bool TargetGone() => target is UnityEngine.Object o && o == null;
        internal override void Startup() => start = getter();
        internal override void Render(int loop, float local)
        {
            float t = Progress(loop, local);
            setter(t >= 1f ? end : t <= 0f ? start : lerp(start, end, EaseMath.Evaluate(ease, t)));
        }
    }

    public sealed class Sequence : Tween
    {
        struct Item { public float pos; public Tween tween; public TweenCallback callback; }
        readonly List<Item> items = new List<Item>();
        float last = -1f;   // timeline position last shown; -1 = before the start
        int loopShown;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t)
        {
            if (t == null || t.killed || t.parent != null || t == this) return this;
            DOTween.Unregister(t);
            t.parent = this;
            items.Add(new Item { pos = duration, tween = t });
            duration += t.Span;
            return this;
        }

        public Sequence AppendInterval(float interval) { duration += Math.Max(0f, interval); return this; }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { pos = duration, callback = callback });
            return this;
        }

        internal override bool TargetGone() => items.Exists(i => i.tween != null && i.tween.TargetGone());

        internal override void Render(int loop, float local)
        {
            while (loopShown < loop)
            {
                // Finish the loop shown so far, then rewind (Restart) or turn round (Yoyo).
                bool backwards = loopType == LoopType.Yoyo && loopShown % 2 == 1;
                Timeline(backwards ? -1f : duration);
                if (loopType == LoopType.Restart) Timeline(-1f);
                loopShown++;
            }
            Timeline(EaseMath.Evaluate(ease, Progress(loop, local)) * duration);
        }

        // Moves the timeline from the last position shown to `to`: forwards it plays the tweens it
        // passes and fires the callbacks it crosses; backwards it returns tweens to earlier values.
        void Timeline(float to)
        {
            float from = last;
            last = to;
            if (to >= from)
            {
                foreach (var it in items.ToArray())
                {
                    if (it.tween == null) { if (from < it.pos && it.pos <= to) DOTween.Invoke(it.callback); continue; }
                    float end = it.pos + it.tween.Span;
                    if (to < it.pos || from >= end) continue;
                    double p = Math.Min(to, end) - it.pos - it.tween.delay;
                    if (p >= 0 || it.tween.started) it.tween.Goto(Math.Max(p, 0.0));
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    var it = items[i];
                    if (it.tween == null || !it.tween.started) continue;
                    if (from > it.pos && to < it.pos + it.tween.Span) it.tween.Goto(Math.Max(to - it.pos - it.tween.delay, 0.0));
                }
            }
        }
    }
}
