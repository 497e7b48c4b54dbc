// Stand-in for the LeanTween tween library: tweens of position, scale, rotation and plain values,
// advanced each frame by a hidden driver object, with easing, delay, loops and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutBack, easeInOutCirc }

public class LTDescr
{
    // prop: 0 position, 1 localPosition, 2 localScale, 3 localEulerAngles, 4 eulerAngles, 5 value; axis -1: all three
    internal GameObject go;
    internal int prop, axis, loop, repeat, played;
    internal Vector3 from, to;
    internal Vector3[] path;
    internal float time, passed;
    internal bool started, real, back;
    internal Action<float, object> onValue;
    LeanTweenType ease;
    Action onComplete;
    Action<float> onUpdate;
    object param;

    public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
    public LTDescr setDelay(float delay) { passed = -delay; return this; }
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
    public LTDescr setOnUpdate(Action<float> action) { onUpdate = action; return this; }
    public LTDescr setOnUpdateParam(object obj) { param = obj; return this; }
    public LTDescr setUseEstimatedTime(bool useEstimatedTime) { real = useEstimatedTime; return this; }
    public LTDescr setLoopPingPong() { loop = 2; return this; }
    public LTDescr setLoopClamp() { loop = 1; return this; }
    public LTDescr setRepeat(int count) { repeat = count; return this; }

    // Advances one frame; false once the tween is over.
    internal bool Step()
    {
        if (go == null) return false;
        passed += real ? Time.unscaledDeltaTime : Time.deltaTime;
        if (passed < 0) return true;
        if (!started)
        {
            started = true;
            if (prop != 5 && path == null) from = Get();
            if (prop == 3 || prop == 4) from = new Vector3(Near(from.x, to.x), Near(from.y, to.y), Near(from.z, to.z));
        }
        if (passed >= time)
        {
            played++;
            if (repeat > 0 ? played >= repeat : loop == 0)
            {
                Apply(back ? 0 : 1);
                if (onComplete != null) onComplete();
                return false;
            }
            passed -= time;
            if (loop == 2) back = !back;
        }
        float r = time > 0 ? Math.Min(passed / time, 1) : 1;
        Apply(back ? 1 - r : r);
        return true;
    }

    void Apply(float r)
    {
        float e = Ease(r), u = 1 - e;
        Vector3 v = path != null ? path[0] * (u * u * u) + path[1] * (3 * u * u * e) + path[2] * (3 * u * e * e) + path[3] * (e * e * e)
            : e == 1 ? to : from + (to - from) * e;
        if (prop == 5) onValue(v.x, param);
        else
        {
            if (axis >= 0)
            {
                float a = v[axis];
                v = Get();
                if (axis == 0) v.x = a; else if (axis == 1) v.y = a; else v.z = a;
            }
            Transform t = go.transform;
            switch (prop)
            {
                case 0: t.position = v; break;
                case 1: t.localPosition = v; break;
                case 2: t.localScale = v; break;
                case 3: t.localEulerAngles = v; break;
                default: t.eulerAngles = v; break;
            }
        }
        if (onUpdate != null) onUpdate(prop == 5 ? v.x : e);
    }

    Vector3 Get()
    {
        Transform t = go.transform;
        switch (prop)
        {
            case 0: return t.position;
            case 1: return t.localPosition;
            case 2: return t.localScale;
            case 3: return t.localEulerAngles;
            default: return t.eulerAngles;
        }
    }

    float Ease(float r)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutBack: r -= 1; return 1 + r * r * (2.70158f * r + 1.70158f);
            case LeanTweenType.easeInOutCirc:
                return r < 0.5f ? (1 - Mathf.Sqrt(1 - 4 * r * r)) / 2 : (1 + Mathf.Sqrt(1 - (2 * r - 2) * (2 * r - 2))) / 2;
            default: return r;
        }
    }

    // The angle equal to a modulo 360 that lies within 180 degrees of b, so rotations take the short way.
    static float Near(float a, float b)
    {
        float d = (a - b) % 360;
        return b + (d > 180 ? d - 360 : d < -180 ? d + 360 : d);
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween driver;
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject go, int prop, int axis, Vector3 to, float time)
    {
        if (driver == null)
        {
            GameObject g = new GameObject("LeanTween") { hideFlags = HideFlags.HideAndDontSave };
            DontDestroyOnLoad(g);
            driver = g.AddComponent<LeanTween>();
            tweens.Clear();
        }
        LTDescr d = new LTDescr { go = go, prop = prop, axis = axis, to = to, time = time };
        tweens.Add(d);
        return d;
    }

    public static LTDescr move(GameObject go, Vector3 to, float time) { return Add(go, 0, -1, to, time); }
    public static LTDescr move(GameObject go, Vector3[] path, float time)
    {
        LTDescr d = Add(go, 0, -1, path[3], time);
        d.path = (Vector3[])path.Clone();
        return d;
    }
    public static LTDescr moveX(GameObject go, float to, float time) { return Add(go, 0, 0, Vector3.one * to, time); }
    public static LTDescr moveY(GameObject go, float to, float time) { return Add(go, 0, 1, Vector3.one * to, time); }
    public static LTDescr moveZ(GameObject go, float to, float time) { return Add(go, 0, 2, Vector3.one * to, time); }
    public static LTDescr moveLocalX(GameObject go, float to, float time) { return Add(go, 1, 0, Vector3.one * to, time); }
    public static LTDescr moveLocalY(GameObject go, float to, float time) { return Add(go, 1, 1, Vector3.one * to, time); }
    public static LTDescr moveLocalZ(GameObject go, float to, float time) { return Add(go, 1, 2, Vector3.one * to, time); }
    public static LTDescr scale(GameObject go, Vector3 to, float time) { return Add(go, 2, -1, to, time); }
    public static LTDescr rotateLocal(GameObject go, Vector3 to, float time) { return Add(go, 3, -1, to, time); }
    public static LTDescr rotateX(GameObject go, float to, float time) { return Add(go, 4, 0, Vector3.one * to, time); }
    public static LTDescr rotateY(GameObject go, float to, float time) { return Add(go, 4, 1, Vector3.one * to, time); }
    public static LTDescr value(GameObject go, Action<float, object> callback, float from, float to, float time)
    {
        LTDescr d = Add(go, 5, -1, Vector3.one * to, time);
        d.from = Vector3.one * from;
        d.onValue = callback;
        return d;
    }

    public static void cancel(GameObject go) { tweens.RemoveAll(d => d.go == go); }

    void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
            if (tweens.Contains(d) && !d.Step()) tweens.Remove(d);
    }
}
