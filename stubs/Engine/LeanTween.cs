// Stand-in for LeanTween (the Asset Store tween library): tweens that advance each frame of the Host.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    static int nextId;

    internal GameObject target;
    internal bool hasTarget;
    internal float time;
    internal float delay;
    internal float passed;
    internal int loopCount = 1;
    internal bool pingPong;
    internal bool forward = true;
    internal bool started;
    internal Func<float, float> ease = t => t;
    internal Action begin;
    internal Action<float> apply;
    Action<float> onUpdate;
    Action onComplete;
    Action<object> onCompleteParam;
    object completeParam;

    internal LTDescr(GameObject target, float time)
    {
        this.target = target;
        hasTarget = !ReferenceEquals(target, null);
        this.time = time;
        id = ++nextId;
    }

    public int id { get; private set; }

    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    public LTDescr setOnComplete(Action<object> onComplete, object param)
    {
        onCompleteParam = onComplete;
        completeParam = param;
        return this;
    }

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setLoopCount(int loopCount) { this.loopCount = loopCount; return this; }

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        loopCount = -1;
        return this;
    }

    public LTDescr setEaseInQuart() { ease = t => t * t * t * t; return this; }

    internal void Report(float value)
    {
        onUpdate?.Invoke(value);
    }

    // Advances the tween; returns true when it has ended.
    internal bool Step(float dt)
    {
        if (hasTarget && target == null)
            return true;
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0)
                return false;
            dt = -delay;
        }
        if (!started)
        {
            started = true;
            begin?.Invoke();
        }
        passed += dt;
        float ratio = time <= 0 ? 1 : Mathf.Clamp01(passed / time);
        apply?.Invoke(ease(forward ? ratio : 1 - ratio));
        if (ratio < 1)
            return false;
        passed = 0;
        if (pingPong)
            forward = !forward;
        if (loopCount < 0 || --loopCount > 0)
            return false;
        onComplete?.Invoke();
        onCompleteParam?.Invoke(completeParam);
        return true;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        Host.Systems += dt =>
        {
            foreach (LTDescr d in tweens.ToList())
                if (tweens.Contains(d) && d.Step(dt))
                    tweens.Remove(d);
        };
        Host.ResetSystems += () => tweens.Clear();
    }

    static LTDescr Add(GameObject go, float time, Action<LTDescr> setUp)
    {
        var d = new LTDescr(go, time);
        setUp(d);
        tweens.Add(d);
        return d;
    }

    public static LTDescr value(float from, float to, float time)
    {
        return value(null, from, to, time);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, time, d => d.apply = t => d.Report(Mathf.Lerp(from, to, t)));
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, d => d.apply = t => callOnUpdate(Mathf.Lerp(from, to, t)));
    }

    public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time)
    {
        return Add(gameObject, time, d => d.apply = t => callOnUpdate(Color.Lerp(from, to, t)));
    }

    public static LTDescr move(GameObject gameObject, Transform to, float time)
    {
        return Add(gameObject, time, d =>
        {
            Vector3 start = Vector3.zero;
            d.begin = () => start = gameObject.transform.position;
            d.apply = t => gameObject.transform.position = Vector3.Lerp(start, to.position, t);
        });
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return MoveLocal(gameObject, new Vector3(1, 0, 0), to, time);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return MoveLocal(gameObject, new Vector3(0, 1, 0), to, time);
    }

    // Moves the local position along one axis (given as a unit vector) to the value.
    static LTDescr MoveLocal(GameObject gameObject, Vector3 axis, float to, float time)
    {
        return Add(gameObject, time, d =>
        {
            float start = 0;
            d.begin = () => start = Vector3.Dot(gameObject.transform.localPosition, axis);
            d.apply = t =>
            {
                Vector3 p = gameObject.transform.localPosition;
                gameObject.transform.localPosition = p + axis * (Mathf.Lerp(start, to, t) - Vector3.Dot(p, axis));
            };
        });
    }

    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        return Add(gameObject, time, d =>
        {
            float done = 0;
            d.begin = () => done = 0;
            d.apply = t =>
            {
                float angle = add * t;
                gameObject.transform.localRotation = gameObject.transform.localRotation * Quaternion.AngleAxis(angle - done, axis);
                done = angle;
            };
        });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, time, d =>
        {
            Vector3 start = Vector3.zero;
            d.begin = () => start = gameObject.transform.localScale;
            d.apply = t => gameObject.transform.localScale = Vector3.Lerp(start, to, t);
        });
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Add(gameObject, 0, d =>
        {
            d.delay = delayTime;
            d.setOnComplete(callback);
        });
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return delayedCall(null, delayTime, callback);
    }

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(d => d.hasTarget && ReferenceEquals(d.target, gameObject));
    }

    public static void cancel(int uniqueId)
    {
        tweens.RemoveAll(d => d.id == uniqueId);
    }
}
