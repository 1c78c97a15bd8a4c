// Stand-in for LeanTween (global namespace): the tweens the scripts start on a GameObject (alpha of its
// Renderer's material colours, local/world y and z moves, x rotation, world move, scale), their eases,
// and sequences (LTSeq) that chain tweens and callbacks one after another. A hidden "~LeanTween"
// GameObject ticks them in its Update by Time.deltaTime; a tween reads its start value when it begins,
// reaches exactly its end after its time and stops if its GameObject is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInQuad, easeOutQuad, easeInSine }

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static GameObject host;

    static LeanTween() { Engine.OnReset += () => { tweens.Clear(); host = null; }; }

    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        var r = gameObject.GetComponent<Renderer>();
        return Add(gameObject, time, () =>
        {
            Material[] mats = r != null ? r.materials : new Material[0];
            float from = mats.Length > 0 ? mats[0].color.a : 1f;
            return e => { foreach (var m in mats) { var c = m.color; c.a = from + (to - from) * e; m.color = c; } };
        });
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) => Axis(gameObject, time, to, t => t.localPosition, (t, v) => t.localPosition = v, 1);
    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time) => Axis(gameObject, time, to, t => t.localPosition, (t, v) => t.localPosition = v, 2);
    public static LTDescr moveY(GameObject gameObject, float to, float time) => Axis(gameObject, time, to, t => t.position, (t, v) => t.position = v, 1);
    public static LTDescr rotateX(GameObject gameObject, float to, float time) => Axis(gameObject, time, to, t => t.localEulerAngles, (t, v) => t.localEulerAngles = v, 0);

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => { Vector3 from = t.position; return e => t.position = Vector3.LerpUnclamped(from, to, e); });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => { Vector3 from = t.localScale; return e => t.localScale = Vector3.LerpUnclamped(from, to, e); });
    }

    public static LTSeq sequence() => new LTSeq();

    // Tweens one component (0 x, 1 y, 2 z) of a Vector3 property of the transform.
    static LTDescr Axis(GameObject gameObject, float time, float to, Func<Transform, Vector3> get, Action<Transform, Vector3> set, int axis)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () =>
        {
            float from = get(t)[axis];
            return e => { Vector3 v = get(t); v[axis] = from + (to - from) * e; set(t, v); };
        });
    }

    internal static LTDescr Add(GameObject target, float time, Func<Action<float>> begin)
    {
        if (host == null)
        {
            host = new GameObject("~LeanTween");
            host.AddComponent<LeanTweenTicker>();
            UnityEngine.Object.DontDestroyOnLoad(host);
        }
        var d = new LTDescr(target, time, begin);
        tweens.Add(d);
        return d;
    }

    internal static void Tick(LeanTweenTicker from)
    {
        if (host == null || from.gameObject != host) return;
        foreach (var d in tweens.ToArray())
        {
            bool done;
            try { done = d.Advance(Time.deltaTime); }
            catch (Exception ex) { Engine.LogException(ex); done = true; }
            if (done) tweens.Remove(d);
        }
    }
}

/// <summary>The MonoBehaviour on the hidden "~LeanTween" object.</summary>
internal sealed class LeanTweenTicker : MonoBehaviour
{
    void Update() => LeanTween.Tick(this);
}

/// <summary>One running tween (or, with no target, a timed callback).</summary>
public class LTDescr
{
    readonly GameObject target;
    internal readonly float time;
    readonly Func<Action<float>> begin;
    Action<float> apply;
    internal float delay;
    internal Action onComplete;
    float passed;
    LeanTweenType ease = LeanTweenType.linear;

    internal LTDescr(GameObject target, float time, Func<Action<float>> begin) { this.target = target; this.time = time; this.begin = begin; }

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setEaseInQuad() => setEase(LeanTweenType.easeInQuad);
    public LTDescr setEaseOutQuad() => setEase(LeanTweenType.easeOutQuad);
    public LTDescr setEaseInSine() => setEase(LeanTweenType.easeInSine);

    /// <summary>Moves the tween on by dt; true once it is finished (or its GameObject is gone).</summary>
    internal bool Advance(float dt)
    {
        if (begin != null && target == null) return true;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 1e-6f) return false;
            dt = Mathf.Max(0f, -delay);
            delay = 0f;
        }
        if (apply == null && begin != null) apply = begin();
        passed += dt;
        bool done = passed >= time - 1e-6f;
        apply?.Invoke(done ? 1f : Ease(passed / time));
        if (done) onComplete?.Invoke();
        return done;
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return t * (2f - t);
            case LeanTweenType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
            default: return t;
        }
    }
}

/// <summary>A chain: each appended tween or callback starts when everything appended before it is done.</summary>
public class LTSeq
{
    float total;

    public LTSeq append(LTDescr tween)
    {
        tween.delay = total;
        total += tween.time;
        return this;
    }

    public LTSeq append(Action callback)
    {
        var call = LeanTween.Add(null, 0f, null);
        call.delay = total;
        call.onComplete = callback;
        return this;
    }
}
