// Stand-in for DOTween (DG.Tweening): the chained settings (SetEase, SetLoops, SetDelay, SetAutoKill,
// OnComplete, OnUpdate), the controls (Play, Pause, Kill) and the shortcut tweens the scripts start on
// Transform/RectTransform (move, rotate, scale) and Material (color).
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Unlike DOTween, these setters throw on a null tween and still change a killed tween, where
    /// DOTween returns it untouched.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// DOTween ignores SetLoops once the tween has started; this stub changes the loops at any
        /// time.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        /// <summary>
        /// DOTween also ignores SetDelay and SetAutoKill after the tween starts; this stub always
        /// applies them.
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { if (!t.killed) t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        /// <summary>Stops the tween for good; with complete it first jumps to its end (finite loops only).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.killed || t.parent != null) return;
            if (complete && !t.completed && t.LoopCount > 0) t.Goto(t.duration * (double)t.LoopCount);
            t.killed = true;
            t.playing = false;
        }
    }

    public static class ShortcutExtensions
    {
        static readonly Func<float, float, float, float> F = Mathf.LerpUnclamped;
        static readonly Func<Vector3, Vector3, float, Vector3> V3 = Vector3.LerpUnclamped;

        static Tweener Make<T>(UnityEngine.Object target, DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp)
            => DOTween.Register(new TweenerCore<T>(target, get, set, end, duration, lerp));

        // Fast: each angle takes the short way round; FastBeyond360: the end angles are taken as given (360 = a full turn).
        static Func<Vector3, Vector3, float, Vector3> Angles(RotateMode mode) => mode == RotateMode.FastBeyond360 ? V3
            : (a, b, e) => new Vector3(a.x + Mathf.DeltaAngle(a.x, b.x) * e, a.y + Mathf.DeltaAngle(a.y, b.y) * e, a.z + Mathf.DeltaAngle(a.z, b.z) * e);

        /// <summary>
        /// DOTween's move shortcuts take an optional snapping flag; this stub's do not.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
            => Make(t, () => t.position, v => t.position = v, endValue, duration, V3);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
            => Make(t, () => t.position.y, y => { var p = t.position; p.y = y; t.position = p; }, endValue, duration, F);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
            => Make(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, V3);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
            => Make(t, () => t.localPosition.x, x => { var p = t.localPosition; p.x = x; t.localPosition = p; }, endValue, duration, F);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
            => Make(t, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration, F);
        public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration)
            => Make(t, () => t.localPosition.z, z => { var p = t.localPosition; p.z = z; t.localPosition = p; }, endValue, duration, F);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Make(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, Angles(mode));
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Make(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, Angles(mode));

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => Make(t, () => t.localScale, v => t.localScale = v, endValue, duration, V3);
        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
            => Make(t, () => t.localScale.x, x => { var s = t.localScale; s.x = x; t.localScale = s; }, endValue, duration, F);

        public static Tweener DOColor(this Material m, Color endValue, float duration)
            => Make(m, () => m.color, c => m.color = c, endValue, duration,
                (a, b, e) => new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e));
    }
}
