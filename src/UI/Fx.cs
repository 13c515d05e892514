using System;
using UnityEngine;

/// <summary>
/// Tween effects on UI objects.
/// </summary>
public static class Fx
{
    public static void SetValue(CText text, int value, float duration, int fromValue)
    {
        throw new NotImplementedException();
    }

    public static void SetBounceRepeat(GameObject go, float scale, float duration, float interval)
    {
        throw new NotImplementedException();
    }

    public static void SetBounce(GameObject go)
    {
        throw new NotImplementedException();
    }
}
