using System;
using UnityEngine;

/// <summary>
/// Moves the flying camera around its target to show it.
/// </summary>
public class CameraJingleHintJoin : MonoBehaviour
{
    public Transform target;

    public void Stop()
    {
        throw new NotImplementedException();
    }

    public void Begin()
    {
        throw new NotImplementedException();
    }
}
