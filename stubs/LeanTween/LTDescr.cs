// Stand-in for the LeanTween tweening library: LTDescr, one tween and its settings.
using System;
using UnityEngine;

public class LTDescr
{
    internal readonly GameObject gameObject;
    internal bool closestAngles;

    private readonly Func<Vector3> read;
    private readonly Action<Vector3> apply;
    private readonly float time;
    private Vector3 from;
    private Vector3 to;
    private bool fromSet;
    private bool started;
    private float delay;
    private double passed;
    private bool ignoreTimeScale;
    private LeanTweenType ease = LeanTweenType.linear;
    private Action onComplete;

    internal LTDescr(GameObject gameObject, Vector3 to, float time, Func<Vector3> read, Action<Vector3> apply)
    {
        this.gameObject = gameObject;
        this.to = to;
        this.time = time;
        this.read = read;
        this.apply = apply;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setEaseInSine() { return setEase(LeanTweenType.easeInSine); }
    public LTDescr setEaseOutSine() { return setEase(LeanTweenType.easeOutSine); }
    public LTDescr setEaseInOutSine() { return setEase(LeanTweenType.easeInOutSine); }
    public LTDescr setEaseOutQuad() { return setEase(LeanTweenType.easeOutQuad); }
    public LTDescr setEaseOutQuint() { return setEase(LeanTweenType.easeOutQuint); }
    public LTDescr setEaseOutBack() { return setEase(LeanTweenType.easeOutBack); }
    public LTDescr setEaseOutBounce() { return setEase(LeanTweenType.easeOutBounce); }
    public LTDescr setEaseInOutElastic() { return setEase(LeanTweenType.easeInOutElastic); }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setFrom(float from)
    {
        return setFrom(new Vector3(from, 0f, 0f));
    }

    public LTDescr setFrom(Vector3 from)
    {
        this.from = from;
        fromSet = true;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        ignoreTimeScale = useUnScaledTime;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>Moves the tween on by one frame; true when it has reached its end.</summary>
    internal bool Advance()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f)
            {
                return false;
            }
            dt = -delay;
            delay = 0f;
        }
        if (!started)
        {
            started = true;
            if (!fromSet && read != null)
            {
                from = read();
            }
            if (closestAngles)
            {
                to = new Vector3(from.x + DeltaAngle(from.x, to.x), from.y + DeltaAngle(from.y, to.y), from.z + DeltaAngle(from.z, to.z));
            }
        }
        passed += dt;
        float ratio = time > 0f ? (float)Math.Min(passed / time, 1.0) : 1f;
        if (apply != null)
        {
            float k = Ease(ease, ratio);
            apply(new Vector3(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k, from.z + (to.z - from.z) * k));
        }
        return ratio >= 1f;
    }

    internal void Complete()
    {
        if (onComplete != null)
        {
            onComplete();
        }
    }

    private static float DeltaAngle(float from, float to)
    {
        float d = (to - from) % 360f;
        if (d > 180f)
        {
            d -= 360f;
        }
        else if (d < -180f)
        {
            d += 360f;
        }
        return d;
    }

    private static float Ease(LeanTweenType type, float t)
    {
        const float halfPi = MathF.PI / 2f;
        switch (type)
        {
            case LeanTweenType.easeInSine:
                return 1f - MathF.Cos(t * halfPi);
            case LeanTweenType.easeOutSine:
                return MathF.Sin(t * halfPi);
            case LeanTweenType.easeInOutSine:
                return (1f - MathF.Cos(MathF.PI * t)) / 2f;
            case LeanTweenType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            case LeanTweenType.easeOutQuint:
                return 1f - MathF.Pow(1f - t, 5f);
            case LeanTweenType.easeOutBack:
                return BackOut(t);
            case LeanTweenType.easeOutBounce:
                return BounceOut(t);
            case LeanTweenType.easeOutElastic:
                return ElasticOut(t);
            case LeanTweenType.easeInOutElastic:
                return ElasticInOut(t);
            default:
                return t;
        }
    }

    private static float BackOut(float t)
    {
        const float s = 1.70158f;
        float u = t - 1f;
        return 1f + (s + 1f) * u * u * u + s * u * u;
    }

    private static float BounceOut(float t)
    {
        const float n = 7.5625f;
        const float d = 2.75f;
        if (t < 1f / d)
        {
            return n * t * t;
        }
        if (t < 2f / d)
        {
            t -= 1.5f / d;
            return n * t * t + 0.75f;
        }
        if (t < 2.5f / d)
        {
            t -= 2.25f / d;
            return n * t * t + 0.9375f;
        }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }

    private static float ElasticOut(float t)
    {
        if (t <= 0f || t >= 1f)
        {
            return t;
        }
        return MathF.Pow(2f, -10f * t) * MathF.Sin((10f * t - 0.75f) * (2f * MathF.PI / 3f)) + 1f;
    }

    private static float ElasticInOut(float t)
    {
        if (t <= 0f || t >= 1f)
        {
            return t;
        }
        float w = 2f * MathF.PI / 4.5f;
        if (t < 0.5f)
        {
            return -MathF.Pow(2f, 20f * t - 10f) * MathF.Sin((20f * t - 11.125f) * w) / 2f;
        }
        return MathF.Pow(2f, -20f * t + 10f) * MathF.Sin((20f * t - 11.125f) * w) / 2f + 1f;
    }
}
