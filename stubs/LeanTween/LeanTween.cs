// Stands in for LeanTween (Dented Pixel's tween library): the static LeanTween API, LTDescr, LeanTweenType,
// LTBezierPath and the Lean* extension methods that the game calls. Tweens really run over frames: a hidden
// runner object "~LeanTween" (DontDestroyOnLoad, made on the first tween) advances them in its Update by
// Time.deltaTime (Time.unscaledDeltaTime for setIgnoreTimeScale); LeanTween.Tick(dt, unscaledDt) does the same
// by hand. A tween whose object is destroyed stops; destroying the runner (an engine reset) drops all tweens.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
    easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
    easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc,
    easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
    easeInElastic, easeOutElastic, easeInOutElastic, once = 35, pingPong = 37
}

public class LTDescr
{
    static int s_NextId = 1;
    public int id = s_NextId++;
    /// <summary>
    /// Here uniqueId is the same as id; in LeanTween uniqueId also packs a reuse counter into its
    /// upper bits, so it is not the plain id.
    /// </summary>
    public int uniqueId { get { return id; } }
    /// <summary>The object tweened; null for a delayedCall without one.</summary>
    public GameObject gameObject;
    internal bool hasTarget;
    public float time, delay, passed;
    public LeanTweenType tweenType = LeanTweenType.linear;
    public LeanTweenType loopType = LeanTweenType.once;
    /// <summary>Legs still to run after the current one; -1 forever.</summary>
    public int loopCount;
    public bool useEstimatedTime, destroyOnComplete;
    public Action onComplete;
    /// <summary>Value tweens pass each new value to it.</summary>
    public Action<float> onUpdate;
    internal Func<Action<float>> init;   // reads the start values when the tween starts (after its delay)
    Action<float> apply;
    int direction = 1;

    public LTDescr setEase(LeanTweenType ease) { tweenType = ease; return this; }
    public LTDescr setEaseInSine() { return setEase(LeanTweenType.easeInSine); }
    public LTDescr setEaseOutSine() { return setEase(LeanTweenType.easeOutSine); }
    public LTDescr setEaseInOutSine() { return setEase(LeanTweenType.easeInOutSine); }
    public LTDescr setEaseInOutQuad() { return setEase(LeanTweenType.easeInOutQuad); }
    public LTDescr setEaseInOutBack() { return setEase(LeanTweenType.easeInOutBack); }
    public LTDescr setDelay(float d) { delay = d; return this; }
    public LTDescr setIgnoreTimeScale(bool ignore) { useEstimatedTime = ignore; return this; }
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
    public LTDescr setDestroyOnComplete(bool d) { destroyOnComplete = d; return this; }
    /// <summary>Goes there and back <paramref name="loops"/> times (each way one leg of the tween's time); no argument: forever.</summary>
    public LTDescr setLoopPingPong() { loopType = LeanTweenType.pingPong; if (loopCount == 0) loopCount = -1; return this; }
    public LTDescr setLoopPingPong(int loops) { loopType = LeanTweenType.pingPong; loopCount = loops == -1 ? -1 : loops * 2; return this; }

    /// <summary>Advances by dt; true when the tween has finished.</summary>
    internal bool Step(float dt)
    {
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return false;
            dt = -delay; delay = 0f;
        }
        if (apply == null && init != null) { apply = init(); init = null; }
        passed += dt;
        while (true)
        {
            float r = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
            float ratio = direction > 0 ? r : 1f - r;
            float eased = LeanTween.Ease(tweenType, ratio);
            if (apply != null) apply(eased);
            if (r < 1f) return false;
            // one leg done
            if (loopType == LeanTweenType.once || loopCount == 0 || loopCount == 1) return true;
            if (loopCount > 0) loopCount--;
            passed = time <= 0f ? 0f : passed - time;
            if (loopType == LeanTweenType.pingPong) direction = -direction;
            if (time <= 0f) return false;
        }
    }
}

/// <summary>A path of cubic Bezier curves, given in sets of 4: start, end's control, start's control, end.</summary>
public class LTBezierPath
{
    public Vector3[] pts;
    public LTBezierPath() { }
    public LTBezierPath(Vector3[] pts) { setPoints(pts); }
    public void setPoints(Vector3[] pts) { this.pts = pts; }

    public Vector3 point(float ratio)
    {
        int curves = Math.Max(1, pts.Length / 4);
        // The ratio is split evenly across the curves and used as each curve's raw parameter, so
        // the speed varies with curve length and shape; LeanTween's path spreads the ratio by arc
        // length instead.
        float f = Mathf.Clamp01(ratio) * curves;
        int k = Math.Min((int)f, curves - 1);
        float t = f - k;
        Vector3 a = pts[k * 4], c1 = pts[k * 4 + 2], c2 = pts[k * 4 + 1], d = pts[k * 4 + 3];
        float u = 1f - t;
        return a * (u * u * u) + c1 * (3f * u * u * t) + c2 * (3f * u * t * t) + d * (t * t * t);
    }
}

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> s_Tweens = new List<LTDescr>();
    static LeanTween s_Runner;

    void Update() { if (ReferenceEquals(this, s_Runner)) Tick(Time.deltaTime, Time.unscaledDeltaTime); }
    // The runner goes only with the whole engine (a reset): its tweens go with it.
    void OnDestroy() { if (ReferenceEquals(this, s_Runner)) { s_Tweens.Clear(); s_Runner = null; } }

    public static void Tick(float dt, float unscaledDt)
    {
        foreach (LTDescr d in s_Tweens.ToArray())
        {
            if (!s_Tweens.Contains(d)) continue;
            if (d.hasTarget && d.gameObject == null) { s_Tweens.Remove(d); continue; }   // target destroyed
            if (!d.Step(d.useEstimatedTime ? unscaledDt : dt)) continue;
            s_Tweens.Remove(d);
            if (d.destroyOnComplete && d.gameObject != null) Destroy(d.gameObject);
            if (d.onComplete != null) d.onComplete();
        }
    }

    static LTDescr Add(GameObject go, float time, Func<Action<float>> init)
    {
        if (s_Runner == null)
        {
            if ((object)s_Runner != null) s_Tweens.Clear();   // runner destroyed without OnDestroy
            var host = new GameObject("~LeanTween") { hideFlags = HideFlags.HideAndDontSave };
            DontDestroyOnLoad(host);
            s_Runner = host.AddComponent<LeanTween>();
        }
        var d = new LTDescr { gameObject = go, hasTarget = (object)go != null, time = time, init = init };
        // The list has no cap in this stub; LeanTween keeps a fixed pool of tweens (400 unless
        // init is called with another size) and logs an error when it runs out.
        s_Tweens.Add(d);
        return d;
    }

    static Vector3 V(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
    static float F(float a, float b, float t) { return a + (b - a) * t; }
    static float ClosestAngle(float from, float to) { float d = (to - from) % 360f; if (d > 180f) d -= 360f; if (d < -180f) d += 360f; return from + d; }
    static Vector3 ClosestRot(Vector3 from, Vector3 to) { return new Vector3(ClosestAngle(from.x, to.x), ClosestAngle(from.y, to.y), ClosestAngle(from.z, to.z)); }

    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () => { Vector3 from = t.position; return r => t.position = V(from, to, r); });
    }
    /// <summary>
    /// Moves to where the target is at the time of the call; LeanTween's overload for a Transform
    /// keeps following the target as it moves.
    /// </summary>
    public static LTDescr move(GameObject go, Transform to, float time) { return move(go, to.position, time); }
    public static LTDescr move(GameObject go, LTBezierPath path, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () => r => t.position = path.point(r));
    }
    public static LTDescr move(GameObject go, Vector3[] path, float time) { return move(go, new LTBezierPath(path), time); }
    public static LTDescr moveX(GameObject go, float to, float time) { return Axis(go, to, time, false, 0); }
    public static LTDescr moveY(GameObject go, float to, float time) { return Axis(go, to, time, false, 1); }
    public static LTDescr moveZ(GameObject go, float to, float time) { return Axis(go, to, time, false, 2); }
    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () => { Vector3 from = t.localPosition; return r => t.localPosition = V(from, to, r); });
    }
    public static LTDescr moveLocalX(GameObject go, float to, float time) { return Axis(go, to, time, true, 0); }
    public static LTDescr moveLocalY(GameObject go, float to, float time) { return Axis(go, to, time, true, 1); }

    // Moves one axis of the (local) position; the other two stay as they are each frame.
    static LTDescr Axis(GameObject go, float to, float time, bool local, int axis)
    {
        Transform t = go.transform;
        return Add(go, time, () =>
        {
            float from = (local ? t.localPosition : t.position)[axis];
            return r =>
            {
                Vector3 p = local ? t.localPosition : t.position;
                p[axis] = F(from, to, r);
                if (local) t.localPosition = p; else t.position = p;
            };
        });
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () => { Vector3 from = t.localScale; return r => t.localScale = V(from, to, r); });
    }

    public static LTDescr rotate(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () => { Vector3 from = t.eulerAngles, end = ClosestRot(from, to); return r => t.eulerAngles = V(from, end, r); });
    }
    public static LTDescr rotateLocal(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () => { Vector3 from = t.localEulerAngles, end = ClosestRot(from, to); return r => t.localEulerAngles = V(from, end, r); });
    }
    /// <summary>Turns by <paramref name="add"/> degrees about a local axis.</summary>
    public static LTDescr rotateAroundLocal(GameObject go, Vector3 axis, float add, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () => { Quaternion from = t.localRotation; return r => t.localRotation = from * Quaternion.AngleAxis(add * r, axis); });
    }

    /// <summary>Fades the alpha of the UI graphics on the rect and its children.</summary>
    public static LTDescr alpha(RectTransform rt, float to, float time)
    {
        return Add(rt.gameObject, time, () =>
        {
            Graphic[] gs = rt.GetComponentsInChildren<Graphic>();
            var from = new float[gs.Length];
            for (int i = 0; i < gs.Length; i++) from[i] = gs[i].color.a;
            return r => { for (int i = 0; i < gs.Length; i++) { Color c = gs[i].color; c.a = F(from[i], to, r); gs[i].color = c; } };
        });
    }
    public static LTDescr color(RectTransform rt, Color to, float time)
    {
        return Add(rt.gameObject, time, () =>
        {
            Graphic g = rt.GetComponent<Graphic>();
            Color from = g != null ? g.color : to;
            return r => { if (g != null) g.color = Color.Lerp(from, to, r); };
        });
    }

    public static LTDescr value(GameObject go, Action<float> callOnUpdate, float from, float to, float time)
    {
        LTDescr d = null;
        d = Add(go, time, () => r =>
        {
            float v = F(from, to, r);
            if (callOnUpdate != null) callOnUpdate(v);
            if (d.onUpdate != null) d.onUpdate(v);
        });
        return d;
    }
    public static LTDescr value(GameObject go, Action<Color> callOnUpdate, Color from, Color to, float time)
    {
        return Add(go, time, () => r => callOnUpdate(Color.Lerp(from, to, r)));
    }

    public static LTDescr delayedCall(float delayTime, Action callback) { return delayedCall(null, delayTime, callback); }
    public static LTDescr delayedCall(GameObject go, float delayTime, Action callback)
    {
        LTDescr d = Add(go, delayTime, null);
        d.onComplete = callback;
        return d;
    }

    /// <summary>Stops every tween on the object; no completion callback runs.</summary>
    public static void cancel(GameObject go) { cancel(go, false); }
    public static void cancel(GameObject go, bool callOnComplete)
    {
        foreach (LTDescr d in s_Tweens.ToArray())
        {
            if (!d.hasTarget || !ReferenceEquals(d.gameObject, go)) continue;
            s_Tweens.Remove(d);
            if (callOnComplete && d.onComplete != null) d.onComplete();
        }
    }
    public static void cancel(GameObject go, int uniqueId) { s_Tweens.RemoveAll(d => d.id == uniqueId && ReferenceEquals(d.gameObject, go)); }

    /// <summary>Eased ratio for t in 0..1 (Penner's equations).</summary>
    public static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeInQuad: return In(1, t);
            case LeanTweenType.easeOutQuad: return Out(1, t);
            case LeanTweenType.easeInOutQuad: return InOut(1, t);
            case LeanTweenType.easeInCubic: return In(2, t);
            case LeanTweenType.easeOutCubic: return Out(2, t);
            case LeanTweenType.easeInOutCubic: return InOut(2, t);
            case LeanTweenType.easeInQuart: return In(3, t);
            case LeanTweenType.easeOutQuart: return Out(3, t);
            case LeanTweenType.easeInOutQuart: return InOut(3, t);
            case LeanTweenType.easeInQuint: return In(4, t);
            case LeanTweenType.easeOutQuint: return Out(4, t);
            case LeanTweenType.easeInOutQuint: return InOut(4, t);
            case LeanTweenType.easeInSine: return In(5, t);
            case LeanTweenType.easeOutSine: return Out(5, t);
            case LeanTweenType.easeInOutSine: return InOut(5, t);
            case LeanTweenType.easeInExpo: return In(6, t);
            case LeanTweenType.easeOutExpo: return Out(6, t);
            case LeanTweenType.easeInOutExpo: return InOut(6, t);
            case LeanTweenType.easeInCirc: return In(7, t);
            case LeanTweenType.easeOutCirc: return Out(7, t);
            case LeanTweenType.easeInOutCirc: return InOut(7, t);
            case LeanTweenType.easeInBounce: return In(8, t);
            case LeanTweenType.easeOutBounce: return Out(8, t);
            case LeanTweenType.easeInOutBounce: return InOut(8, t);
            case LeanTweenType.easeInBack: return In(9, t);
            case LeanTweenType.easeOutBack: return Out(9, t);
            case LeanTweenType.easeInOutBack: return InOut(9, t);
            case LeanTweenType.easeInElastic: return In(10, t);
            case LeanTweenType.easeOutElastic: return Out(10, t);
            case LeanTweenType.easeInOutElastic: return InOut(10, t);
            default: return t;
        }
    }
    static float Out(int k, float t) { return 1f - In(k, 1f - t); }
    static float InOut(int k, float t) { return t < 0.5f ? In(k, 2f * t) / 2f : 1f - In(k, 2f - 2f * t) / 2f; }
    static float In(int k, float t)
    {
        switch (k)
        {
            case 1: case 2: case 3: case 4: return (float)Math.Pow(t, k + 1);
            case 5: return 1f - (float)Math.Cos(t * Math.PI / 2);
            case 6: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
            case 7: return 1f - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
            case 8:
                float u = 1f - t;   // bounce in = 1 - bounce out(1 - t)
                float o = u < 1 / 2.75f ? 7.5625f * u * u : u < 2 / 2.75f ? 7.5625f * (u -= 1.5f / 2.75f) * u + .75f
                    : u < 2.5 / 2.75 ? 7.5625f * (u -= 2.25f / 2.75f) * u + .9375f : 7.5625f * (u -= 2.625f / 2.75f) * u + .984375f;
                return 1f - o;
            case 9: return t * t * (2.70158f * t - 1.70158f);
            case 10: return t <= 0f || t >= 1f ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * (2 * Math.PI) / 0.3));
        }
        return t;
    }
}

/// <summary>LeanTween's extension methods (LeanTweenExt) that the game calls.</summary>
public static class LeanTweenExt
{
    public static LTDescr LeanScale(this GameObject go, Vector3 to, float time) { return LeanTween.scale(go, to, time); }
    public static LTDescr LeanScale(this Transform t, Vector3 to, float time) { return LeanTween.scale(t.gameObject, to, time); }
    public static LTDescr LeanMoveLocalY(this GameObject go, float to, float time) { return LeanTween.moveLocalY(go, to, time); }
}
