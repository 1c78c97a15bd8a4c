// Stand-in for DOTween (DG.Tweening): the static entry points (DOTween, DOVirtual), the delegates and
// enums the scripts name, and the one hidden "[DOTween]" GameObject whose MonoBehaviour ticks every
// live tween in its Update, by Time.deltaTime (or the unscaled delta for tweens that ignore time scale).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InQuad, OutQuad, InBack, OutBack }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }

    public static class DOTween
    {
        /// <summary>Whether new tweens are killed (dropped) once complete.</summary>
        public static bool defaultAutoKill = true;
        internal const Ease DefaultEase = Ease.OutQuad;

        static readonly List<Tween> active = new List<Tween>();
        static GameObject host;

        static DOTween() { Engine.OnReset += Reset; }

        public static Sequence Sequence() => Register(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Register(new TweenerCore<float>(null, getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e));

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => Register(new TweenerCore<int>(null, getter, setter, endValue, duration, (a, b, e) => (int)Math.Round(a + (b - a) * (double)e)));

        /// <summary>Kills every tween; with destroy the hidden object goes too and is made again on next use.</summary>
        public static int Clear(bool destroy = false)
        {
            int n = active.Count;
            foreach (var t in active.ToArray()) t.killed = true;
            active.Clear();
            if (destroy && host != null) { UnityEngine.Object.Destroy(host); host = null; }
            return n;
        }

        internal static T Register<T>(T tween) where T : Tween
        {
            if (host == null)
            {
                host = new GameObject("[DOTween]");
                host.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(host);
            }
            active.Add(tween);
            return tween;
        }

        internal static void Unregister(Tween t) => active.Remove(t);

        static void Reset()
        {
            foreach (var t in active) t.killed = true;
            active.Clear();
            host = null;
            defaultAutoKill = true;
        }

        internal static void Tick(DOTweenComponent from)
        {
            if (host == null || from.gameObject != host) return;
            foreach (var t in active.ToArray())
            {
                if (t.killed) continue;
                try { t.Tick(t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception ex) { Engine.LogException(ex); t.killed = true; }
            }
            active.RemoveAll(t => t.killed);
        }

        internal static void Invoke(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception ex) { Engine.LogException(ex); }
        }
    }

    /// <summary>The MonoBehaviour on the hidden "[DOTween]" object.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Tick(this);
    }

    public static class DOVirtual
    {
        /// <summary>Calls back after delay seconds (real time unless ignoreTimeScale is false).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence();
            s.AppendInterval(delay);
            s.onComplete = callback;
            s.ignoreTimeScale = ignoreTimeScale;
            return s;
        }
    }

    internal static class EaseMath
    {
        const float Back = 1.70158f;
        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2f - t);
                case Ease.InBack: return t * t * ((Back + 1f) * t - Back);
                case Ease.OutBack: t -= 1f; return t * t * ((Back + 1f) * t + Back) + 1f;
                default: return t;
            }
        }
    }
}
