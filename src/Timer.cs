/*
 * A value-type stopwatch that counts elapsed seconds toward a duration, advanced by an explicit
 * delta or by Unity's scaled or unscaled frame time. Because it is a struct, it must be updated
 * through a field or local; calls made on a copy leave the original unchanged.
 */
using UnityEngine;

public struct Timer
{
    private float elapsed;
    private float duration;
    private bool ignoreTimeScale;

    public float Elapsed
    {
        get { return elapsed; }
    }

    public float Duration
    {
        get { return duration; }
        set { duration = value; }
    }

    public float RemainTime
    {
        // Goes negative once elapsed passes duration.
        get { return duration - elapsed; }
    }

    public float NormalizedTime
    {
        // Fraction of the duration elapsed, clamped to 0..1; for example, 0.5 s into a 2 s timer
        // gives 0.25.
        get { return Mathf.Clamp01(elapsed/duration); }
    }

    public bool IsEnd
    {
        get { return elapsed >= duration; }
    }

    public Timer(float duration, bool ignoreScale = false)
    {
        this.elapsed = 0.0f;
        this.duration = duration;
        this.ignoreTimeScale = ignoreScale;
    }

    public void Update(float deltaTime)
    {
        elapsed += deltaTime;
    }

    public void Update()
    {
        // ignoreTimeScale selects unscaled frame time, so the timer keeps running while
        // Time.timeScale is 0.
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
    }

    public void Reset()
    {
        elapsed = 0.0f;
    }

    public void IncreaseTimer(float time)
    {
        elapsed += time;
    }

    public bool Exceed(float time)
    {
        return elapsed >= time;
    }

    /// <summary>
    /// Uses a strict comparison, unlike Exceed, which uses &gt;=.
    /// </summary>
    public bool NormalizedExceed(float time)
    {
        return NormalizedTime > time;
    }
}
