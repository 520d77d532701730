// Stand-in for the LeanTween tweening library (not LeanTween itself): tweens are advanced every frame on the
// stand-in engine's clock by a hidden "~LeanTween" object, with real easing curves, delays and loops.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only these ease types exist here; LeanTween has more, such as easeOutQuad and the bounce curves.
/// </summary>
public enum LeanTweenType { linear, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart, easeOutQuint, easeInOutSine, easeOutBack, easeOutElastic }

// One tween: what it drives, its from/to values (up to four components) and its timing.
public class LTDescr
{
    internal enum Kind { Value, Move, MoveLocal, MoveLocalX, MoveLocalY, MoveLocalZ, Scale, Rotate, RotateLocal, CanvasRotate, CanvasMove, Alpha, Call }

    // Slack for the float sums of frame times, so a tween ends on the frame its time is reached.
    private const float Epsilon = 1e-5f;

    internal readonly Kind kind;
    internal readonly GameObject target;
    internal bool done;

    private readonly float[] from = new float[4];
    private readonly float[] to = new float[4];
    private readonly float time;
    private bool hasFrom;
    private bool started;
    private float delay;
    private float passed;
    private int direction = 1;
    private int legsLeft = 1;
    private bool pingPong;
    private bool ignoreTimeScale;
    private LeanTweenType ease = LeanTweenType.linear;
    private Quaternion startRotation;

    private Action<float> onUpdateFloat;
    private Action<Vector2> onUpdateVector2;
    private Action<Vector3> onUpdateVector3;
    private Action<Color> onUpdateColor;
    private Action onComplete;
    private Action<object> onCompleteObject;
    private object onCompleteParam;

    internal LTDescr(int id, Kind kind, GameObject target, float time)
    {
        this.id = id;
        this.kind = kind;
        this.target = target;
        this.time = time;
    }

    public int id { get; private set; }

    internal void SetTo(float x, float y = 0f, float z = 0f, float w = 0f)
    {
        to[0] = x;
        to[1] = y;
        to[2] = z;
        to[3] = w;
    }

    internal void SetFromValues(float x, float y = 0f, float z = 0f, float w = 0f)
    {
        from[0] = x;
        from[1] = y;
        from[2] = z;
        from[3] = w;
        hasFrom = true;
    }

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }

    public LTDescr setDelay(float seconds) { delay = seconds; return this; }

    public LTDescr setLoopPingPong() { return setLoopPingPong(-1); }

    // Goes to the end and back the given number of times; a count of zero or less loops for ever.
    public LTDescr setLoopPingPong(int loops)
    {
        pingPong = true;
        legsLeft = loops > 0 ? loops * 2 : -1;
        return this;
    }

    public LTDescr setFrom(float value) { SetFromValues(value); return this; }

    public LTDescr setFrom(Vector3 value) { SetFromValues(value.x, value.y, value.z); return this; }

    public LTDescr setIgnoreTimeScale(bool ignore) { ignoreTimeScale = ignore; return this; }

    public LTDescr setOnUpdate(Action<float> callback) { onUpdateFloat = callback; return this; }

    public LTDescr setOnUpdate(Action<Vector2> callback) { onUpdateVector2 = callback; return this; }

    public LTDescr setOnUpdate(Action<Vector3> callback) { onUpdateVector3 = callback; return this; }

    public LTDescr setOnUpdate(Action<Color> callback) { onUpdateColor = callback; return this; }

    public LTDescr setOnComplete(Action callback) { onComplete = callback; return this; }

    public LTDescr setOnComplete(Action<object> callback) { onCompleteObject = callback; return this; }

    public LTDescr setOnCompleteParam(object param) { onCompleteParam = param; return this; }

    // Advances the tween by one frame; false once it is over (finished, or its object destroyed).
    internal bool Advance()
    {
        if (done || (kind != Kind.Call && target == null))
        {
            return false;
        }
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > Epsilon)
            {
                return true;
            }
            dt = Math.Max(0f, -delay);
            delay = 0f;
        }
        if (!started)
        {
            started = true;
            Begin();
        }
        passed += dt;
        bool legEnd = passed >= time - Epsilon;
        if (legEnd)
        {
            passed = time;
        }
        float ratio = time > 0f ? passed / time : 1f;
        Apply(Ease(ease, direction > 0 ? ratio : 1f - ratio));
        if (!legEnd)
        {
            return true;
        }
        if (legsLeft == 1)
        {
            done = true;
            if (onComplete != null)
            {
                onComplete();
            }
            if (onCompleteObject != null)
            {
                onCompleteObject(onCompleteParam);
            }
            return false;
        }
        if (legsLeft > 1)
        {
            legsLeft--;
        }
        if (pingPong)
        {
            direction = -direction;
        }
        passed = 0f;
        return true;
    }

    // Reads the starting values from the object, once any delay is over.
    private void Begin()
    {
        Transform t = kind == Kind.Call ? null : target.transform;
        if (kind == Kind.CanvasRotate)
        {
            startRotation = t.localRotation;
        }
        if (hasFrom)
        {
            return;
        }
        switch (kind)
        {
            case Kind.Move:
                SetFromVector(t.position);
                break;
            case Kind.MoveLocal:
                SetFromVector(t.localPosition);
                break;
            case Kind.MoveLocalX:
                SetFromValues(t.localPosition.x);
                break;
            case Kind.MoveLocalY:
                SetFromValues(t.localPosition.y);
                break;
            case Kind.MoveLocalZ:
                SetFromValues(t.localPosition.z);
                break;
            case Kind.Scale:
                SetFromVector(t.localScale);
                break;
            case Kind.Rotate:
                SetFromVector(t.eulerAngles);
                NearestAngles();
                break;
            case Kind.RotateLocal:
                SetFromVector(t.localEulerAngles);
                NearestAngles();
                break;
            case Kind.CanvasMove:
                Vector2 p = ((RectTransform)t).anchoredPosition;
                SetFromValues(p.x, p.y);
                break;
            case Kind.Alpha:
                SetFromValues(LeanTween.GetAlpha(t));
                break;
            default:
                SetFromValues(0f);
                break;
        }
    }

    private void SetFromVector(Vector3 v) { SetFromValues(v.x, v.y, v.z); }

    // Turns each target angle into the equivalent one nearest the start, so rotations take the short way.
    private void NearestAngles()
    {
        for (int i = 0; i < 3; i++)
        {
            while (to[i] - from[i] > 180f)
            {
                to[i] -= 360f;
            }
            while (to[i] - from[i] < -180f)
            {
                to[i] += 360f;
            }
        }
    }

    private void Apply(float e)
    {
        float[] v = new float[4];
        for (int i = 0; i < 4; i++)
        {
            v[i] = from[i] + (to[i] - from[i]) * e;
        }
        Vector3 v3 = new Vector3(v[0], v[1], v[2]);
        Transform t = kind == Kind.Call ? null : target.transform;
        switch (kind)
        {
            case Kind.Move:
                t.position = v3;
                break;
            case Kind.MoveLocal:
                t.localPosition = v3;
                break;
            case Kind.MoveLocalX:
                t.localPosition = new Vector3(v[0], t.localPosition.y, t.localPosition.z);
                break;
            case Kind.MoveLocalY:
                t.localPosition = new Vector3(t.localPosition.x, v[0], t.localPosition.z);
                break;
            case Kind.MoveLocalZ:
                t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, v[0]);
                break;
            case Kind.Scale:
                t.localScale = v3;
                break;
            case Kind.Rotate:
                t.eulerAngles = v3;
                break;
            case Kind.RotateLocal:
                t.localEulerAngles = v3;
                break;
            case Kind.CanvasRotate:
                t.localRotation = startRotation * Quaternion.Euler(0f, 0f, v[0]);
                break;
            case Kind.CanvasMove:
                ((RectTransform)t).anchoredPosition = new Vector2(v[0], v[1]);
                break;
            case Kind.Alpha:
                LeanTween.SetAlpha(t, v[0]);
                break;
        }
        if (onUpdateFloat != null)
        {
            onUpdateFloat(v[0]);
        }
        if (onUpdateVector2 != null)
        {
            onUpdateVector2(new Vector2(v[0], v[1]));
        }
        if (onUpdateVector3 != null)
        {
            onUpdateVector3(v3);
        }
        if (onUpdateColor != null)
        {
            onUpdateColor(new Color(v[0], v[1], v[2], v[3]));
        }
    }

    // Robert Penner's easing curves; Out and InOut are made from the In curve of each family.
    private static float Ease(LeanTweenType type, float t)
    {
        string name = type.ToString();
        if (!name.StartsWith("easeIn") && !name.StartsWith("easeOut"))
        {
            return t;
        }
        if (name.StartsWith("easeInOut"))
        {
            string family = name.Substring(9);
            return t < 0.5f ? EaseIn(family, 2f * t) / 2f : 1f - EaseIn(family, 2f - 2f * t) / 2f;
        }
        if (name.StartsWith("easeIn"))
        {
            return EaseIn(name.Substring(6), t);
        }
        return 1f - EaseIn(name.Substring(7), 1f - t);
    }

    private static float EaseIn(string family, float t)
    {
        const float back = 1.70158f;
        switch (family)
        {
            case "Quad":
                return t * t;
            case "Cubic":
                return t * t * t;
            case "Quart":
                return t * t * t * t;
            case "Quint":
                return t * t * t * t * t;
            case "Sine":
                return 1f - (float)Math.Cos(t * Math.PI / 2.0);
            case "Back":
                return t * t * ((back + 1f) * t - back);
            case "Elastic":
                if (t <= 0f || t >= 1f)
                {
                    return t <= 0f ? 0f : 1f;
                }
                return -(float)(Math.Pow(2.0, 10.0 * t - 10.0) * Math.Sin((10.0 * t - 10.75) * 2.0 * Math.PI / 3.0));
        }
        return t;
    }
}

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static int lastId;
    private static Runner runner;

    // The hidden object whose Update advances every tween.
    public sealed class Runner : MonoBehaviour
    {
        private void Update()
        {
            foreach (LTDescr tween in tweens.ToArray())
            {
                try
                {
                    if (!tween.Advance())
                    {
                        tween.done = true;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.done);
        }
    }

    private static void EnsureRunner()
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            runner = go.AddComponent<Runner>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }
    }

    private static LTDescr Push(LTDescr.Kind kind, GameObject target, float time)
    {
        EnsureRunner();
        LTDescr tween = new LTDescr(++lastId, kind, target, time);
        tweens.Add(tween);
        return tween;
    }

    private static LTDescr Push(LTDescr.Kind kind, GameObject target, Vector3 to, float time)
    {
        LTDescr tween = Push(kind, target, time);
        tween.SetTo(to.x, to.y, to.z);
        return tween;
    }

    // Makes the runner ready; the tween count needs no reserving here.
    public static void init(int maxSimultaneousTweens)
    {
        EnsureRunner();
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr tween = Push(LTDescr.Kind.Value, gameObject, time);
        tween.SetFromValues(from);
        tween.SetTo(to);
        return tween;
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr value(GameObject gameObject, Vector2 from, Vector2 to, float time)
    {
        LTDescr tween = Push(LTDescr.Kind.Value, gameObject, time);
        tween.SetFromValues(from.x, from.y);
        tween.SetTo(to.x, to.y);
        return tween;
    }

    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        LTDescr tween = Push(LTDescr.Kind.Value, gameObject, time);
        tween.SetFromValues(from.r, from.g, from.b, from.a);
        tween.SetTo(to.r, to.g, to.b, to.a);
        return tween;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Push(LTDescr.Kind.Move, gameObject, to, time); }

    // A UI element moves by its anchored position.
    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time) { return Push(LTDescr.Kind.CanvasMove, rectTrans.gameObject, to, time); }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Push(LTDescr.Kind.MoveLocal, gameObject, to, time); }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Push(LTDescr.Kind.MoveLocalX, gameObject, new Vector3(to, 0f, 0f), time); }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Push(LTDescr.Kind.MoveLocalY, gameObject, new Vector3(to, 0f, 0f), time); }

    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time) { return Push(LTDescr.Kind.MoveLocalZ, gameObject, new Vector3(to, 0f, 0f), time); }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Push(LTDescr.Kind.Scale, gameObject, to, time); }

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time) { return Push(LTDescr.Kind.Rotate, gameObject, to, time); }

    // A UI element turns by the given degrees about its z axis.
    public static LTDescr rotate(RectTransform rectTrans, float to, float time) { return Push(LTDescr.Kind.CanvasRotate, rectTrans.gameObject, new Vector3(to, 0f, 0f), time); }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) { return Push(LTDescr.Kind.RotateLocal, gameObject, to, time); }

    // Fades the sprite, material or UI graphic of the object and its children.
    public static LTDescr alpha(GameObject gameObject, float to, float time) { return Push(LTDescr.Kind.Alpha, gameObject, new Vector3(to, 0f, 0f), time); }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time) { return alpha(rectTrans.gameObject, to, time); }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Push(LTDescr.Kind.Call, null, delayTime).setOnComplete(callback);
    }

    // True while a tween on that object runs.
    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Exists(t => !t.done && ReferenceEquals(t.target, gameObject));
    }

    // Stops the tween with that id if it still runs on that object; it does not complete.
    public static void cancel(GameObject gameObject, int uniqueId)
    {
        foreach (LTDescr tween in tweens)
        {
            if (tween.id == uniqueId && ReferenceEquals(tween.target, gameObject))
            {
                tween.done = true;
            }
        }
    }

    internal static float GetAlpha(Transform t)
    {
        SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            return sprite.color.a;
        }
        Renderer renderer = t.GetComponent<Renderer>();
        if (renderer != null)
        {
            return renderer.material.color.a;
        }
        Graphic graphic = t.GetComponent<Graphic>();
        if (graphic != null)
        {
            return graphic.color.a;
        }
        foreach (Transform child in t)
        {
            return GetAlpha(child);
        }
        return 1f;
    }

    internal static void SetAlpha(Transform t, float a)
    {
        SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
        Renderer renderer = t.GetComponent<Renderer>();
        Graphic graphic = t.GetComponent<Graphic>();
        if (sprite != null)
        {
            Color c = sprite.color;
            c.a = a;
            sprite.color = c;
        }
        else if (renderer != null)
        {
            Color c = renderer.material.color;
            c.a = a;
            renderer.material.color = c;
        }
        else if (graphic != null)
        {
            Color c = graphic.color;
            c.a = a;
            graphic.color = c;
        }
        foreach (Transform child in t)
        {
            SetAlpha(child, a);
        }
    }
}
