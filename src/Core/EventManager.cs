using System;
using System.Collections.Generic;

/// <summary>
/// String-keyed publish/subscribe bus, plus a request/response channel with one responder per
/// name. Event names are Constants.ZCEvent values as strings.
/// </summary>
public static class EventManager
{
    static readonly Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();
    static readonly Dictionary<string, Func<object, object>> responders = new Dictionary<string, Func<object, object>>();

    /// <summary>
    /// Calls every listener of the event with the data. A copy of the list is walked, so a
    /// listener may add or remove listeners (itself included) while the event fires.
    /// </summary>
    public static void fire(string eventName, object data = null)
    {
        List<Action<object>> list;
        if (!listeners.TryGetValue(eventName, out list) || list.Count == 0)
        {
            return;
        }
        foreach (Action<object> listener in list.ToArray())
        {
            listener(data);
        }
    }

    /// <summary>
    /// Adds the listener unless an equal delegate (same target and method) is already registered.
    /// </summary>
    public static void registerIfNotRegister(string eventName, Action<object> listener)
    {
        List<Action<object>> list;
        if (!listeners.TryGetValue(eventName, out list))
        {
            list = new List<Action<object>>();
            listeners[eventName] = list;
        }
        if (!list.Contains(listener))
        {
            list.Add(listener);
        }
    }

    public static void removeListener(string eventName, Action<object> listener)
    {
        List<Action<object>> list;
        if (listeners.TryGetValue(eventName, out list))
        {
            list.Remove(listener);
        }
    }

    /// <summary>
    /// Sets the one responder that answers Request for this name (a later one replaces it).
    /// </summary>
    public static void RegisterResponse(string eventName, Func<object, object> responder)
    {
        responders[eventName] = responder;
    }

    public static void RemoveResponse(string eventName)
    {
        responders.Remove(eventName);
    }

    /// <summary>
    /// Asks the responder of this name; default(T) when nobody responds or the answer is not a T.
    /// </summary>
    public static T Request<T>(string eventName, object data)
    {
        Func<object, object> responder;
        if (!responders.TryGetValue(eventName, out responder))
        {
            return default(T);
        }
        object answer = responder(data);
        return answer is T ? (T)answer : default(T);
    }
}
