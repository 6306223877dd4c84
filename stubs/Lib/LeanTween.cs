// Replacement for LeanTween: the called members only. Tweens move values linearly over the frames
// that UnityEngine.Engine.Frame runs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// LeanTween's LeanTweenType also holds easing and other loop types; this one holds only pingPong.
/// </summary>
public enum LeanTweenType { pingPong }

public class LTDescr
{
    internal GameObject target;
    internal float time, passed;
    internal bool started, backwards;
    internal int passes = 1;
    internal Action begin, onComplete;
    internal Action<float> apply;

    public LTDescr setLoopType(LeanTweenType type) { passes = type == LeanTweenType.pingPong ? -1 : 1; return this; }
    public LTDescr setLoopPingPong(int loops) { passes = loops <= 0 || loops > int.MaxValue / 2 ? -1 : loops * 2; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    /// <summary>Advances the tween by dt; true when it has finished. Ping-pong passes run back and forth.</summary>
    internal bool Step(float dt)
    {
        if (!started) { started = true; begin(); }
        passed += dt;
        float r = time <= 0 ? 1 : Mathf.Clamp01(passed / time);
        apply(backwards ? 1 - r : r);
        if (r < 1) return false;
        if (passes == 1) return true;
        if (passes > 0) passes--;
        backwards = !backwards;
        passed = 0;
        return false;
    }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    internal static void Update(float dt)
    {
        foreach (var t in tweens.ToArray())
        {
            if (t.target == null) { tweens.Remove(t); continue; }
            try
            {
                if (!tweens.Contains(t) || !t.Step(dt)) continue;
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
            catch (Exception e) { tweens.Remove(t); Engine.LogException(e); }
        }
    }

    public static void cancel(GameObject gameObject) { tweens.RemoveAll(t => t.target == gameObject); }
    public static void cancel(RectTransform rectTrans) { cancel(rectTrans.gameObject); }

    static LTDescr Add(GameObject go, float time, Action begin, Action<float> apply)
    {
        var d = new LTDescr { target = go, time = time, begin = begin, apply = apply };
        tweens.Add(d);
        return d;
    }

    static LTDescr AddFloat(GameObject go, float time, Func<float> get, float to, Action<float> set)
    {
        float from = 0;
        return Add(go, time, () => from = get(), r => set(from + (to - from) * r));
    }

    static LTDescr AddVector(GameObject go, float time, Func<Vector3> get, Vector3 to, Action<Vector3> set)
    {
        Vector3 from = Vector3.zero;
        return Add(go, time, () => from = get(), r => set(Vector3.Lerp(from, to, r)));
    }

    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        var images = gameObject.GetComponentsInChildren<Image>(true);
        return AddFloat(gameObject, time, () => images.Length > 0 ? images[0].color.a : 1, to, a =>
        {
            foreach (var i in images) { var c = i.color; c.a = a; i.color = c; }
        });
    }
    public static LTDescr alpha(RectTransform rectTrans, float to, float time) { return alpha(rectTrans.gameObject, to, time); }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        return AddVector(gameObject, time, () => t.localScale, to, v => t.localScale = v);
    }
    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) { return scale(rectTrans.gameObject, to, time); }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        return AddVector(gameObject, time, () => t.localPosition, to, v => t.localPosition = v);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform;
        return AddFloat(gameObject, time, () => t.localPosition.y, to, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z));
    }

    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        var t = gameObject.transform;
        Vector3 from = Vector3.zero;
        // Adds the axis times the angle to the local Euler angles. That matches LeanTween's
        // quaternion rotation about an arbitrary local axis only when the axis is a single
        // principal one.
        return Add(gameObject, time, () => from = t.localEulerAngles, r => t.localEulerAngles = from + axis * (add * r));
    }
}
