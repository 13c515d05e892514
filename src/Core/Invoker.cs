using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Delayed calls counted in game time (Time.deltaTime, so slow motion slows them), run by a hidden
/// runner object that survives scene loads. A call runs even when the object that scheduled it
/// was destroyed; the callers check that themselves.
/// </summary>
public static class Invoker
{
    class PendingCall
    {
        public Delegate key;
        public Action<object> action;
        public object param;
        public float remaining;
        public int firstFrame;
        public bool done;
    }

    class Runner : MonoBehaviour
    {
        void Update()
        {
            Invoker.Tick();
        }
    }

    static Runner runner;
    static readonly List<PendingCall> calls = new List<PendingCall>();

    public static void invoke(Action action, float delay)
    {
        Schedule(action, param => action(), null, delay, Time.frameCount);
    }

    /// <summary>
    /// The param is optional so that parameterless anonymous methods (delegate { }) bind to the
    /// Action overload instead of being ambiguous.
    /// </summary>
    public static void invoke(Action<object> action, float delay, object param = null)
    {
        Schedule(action, action, param, delay, Time.frameCount);
    }

    /// <summary>
    /// Runs the action on the next frame (the first one with a higher Time.frameCount).
    /// </summary>
    public static void invokeLaterFrame(Action action)
    {
        Schedule(action, param => action(), null, 0f, Time.frameCount + 1);
    }

    /// <summary>
    /// Drops every pending call of this delegate (equal target and method).
    /// </summary>
    public static void Remove(Action<object> action)
    {
        foreach (PendingCall call in calls)
        {
            if ((call.key as Action<object>) == action)
            {
                call.done = true;
            }
        }
        calls.RemoveAll(call => call.done);
    }

    static void Schedule(Delegate key, Action<object> action, object param, float delay, int firstFrame)
    {
        if (runner == null)
        {
            // First use, or the runner went with everything else (Host.Reset): start afresh.
            calls.Clear();
            GameObject go = new GameObject("Invoker");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        PendingCall call = new PendingCall();
        call.key = key;
        call.action = action;
        call.param = param;
        call.remaining = delay;
        call.firstFrame = firstFrame;
        calls.Add(call);
    }

    static void Tick()
    {
        foreach (PendingCall call in calls.ToArray())
        {
            if (call.done || Time.frameCount < call.firstFrame)
            {
                continue;
            }
            // A delay counts the frame time of every frame from the one it was set in; the small
            // margin absorbs float rounding (thirty frames of 1/30 s make one second).
            call.remaining -= Time.deltaTime;
            if (call.remaining > 0.0001f)
            {
                continue;
            }
            call.done = true;
            calls.Remove(call);
            call.action(call.param);
        }
    }
}
