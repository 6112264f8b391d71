// Stand-in for the LeanTween tweening library: tweens of transforms and values, advanced by the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeInSine,
    easeOutSine,
    easeInOutSine,
    easeOutQuad,
    easeOutQuint,
    easeOutBack,
    easeOutBounce,
    easeOutElastic,
    easeInOutElastic
}

/// <summary>
/// Every tween runs on a Vector3 (single values use x). The start value is read when the delay
/// has passed, unless setFrom gave one. A tween whose GameObject is destroyed stops.
/// </summary>
public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static bool hooked;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, to, time, () => t.position, v => t.position = v);
    }

    public static LTDescr move(RectTransform rectTransform, Vector3 to, float time)
    {
        return Add(rectTransform.gameObject, to, time,
            () => new Vector3(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y, 0f),
            v => rectTransform.anchoredPosition = new Vector2(v.x, v.y));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, to, time, () => t.localPosition, v => t.localPosition = v);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, new Vector3(to, 0f, 0f), time,
            () => new Vector3(t.localPosition.x, 0f, 0f),
            v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, new Vector3(to, 0f, 0f), time,
            () => new Vector3(t.localPosition.y, 0f, 0f),
            v => t.localPosition = new Vector3(t.localPosition.x, v.x, t.localPosition.z));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, to, time, () => t.localScale, v => t.localScale = v);
    }

    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time)
    {
        return Add(rectTransform.gameObject, to, time, () => rectTransform.localScale, v => rectTransform.localScale = v);
    }

    /// <summary>Each angle turns the short way round to its target.</summary>
    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        LTDescr tween = Add(gameObject, to, time, () => t.localEulerAngles, v => t.localEulerAngles = v);
        tween.closestAngles = true;
        return tween;
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, new Vector3(to, 0f, 0f), time, null, v => callOnUpdate(v.x)).setFrom(from);
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Add(gameObject, Vector3.zero, delayTime, null, null).setOnComplete(callback);
    }

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(t => ReferenceEquals(t.gameObject, gameObject));
    }

    public static void cancelAll()
    {
        tweens.Clear();
    }

    private static LTDescr Add(GameObject gameObject, Vector3 to, float time, Func<Vector3> read, Action<Vector3> apply)
    {
        Hook();
        LTDescr tween = new LTDescr(gameObject, to, time, read, apply);
        tweens.Add(tween);
        return tween;
    }

    private static void OnUpdated()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            // Cancelled by an earlier tween's callback in this pass.
            if (!tweens.Contains(tween))
            {
                continue;
            }
            if (tween.gameObject == null)
            {
                tweens.Remove(tween);
                continue;
            }
            if (tween.Advance())
            {
                tweens.Remove(tween);
                tween.Complete();
            }
        }
    }

    /// <summary>
    /// Tweens advance on the host's frame event, hooked by the first tween added and unhooked by a
    /// host reset, which drops every tween without calling its completion; the library instead
    /// drives them from a component on a GameObject it creates in the scene.
    /// </summary>
    private static void Hook()
    {
        if (hooked)
        {
            return;
        }
        hooked = true;
        EngineHost.Updated += OnUpdated;
        EngineHost.Resetting += OnResetting;
    }

    private static void OnResetting()
    {
        tweens.Clear();
        hooked = false;
        EngineHost.Updated -= OnUpdated;
        EngineHost.Resetting -= OnResetting;
    }
}
