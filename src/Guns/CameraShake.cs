using System;
using UnityEngine;

/// <summary>
/// Shakes the camera it sits on.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public void ShakeCamera(float duration, float amount)
    {
        throw new NotImplementedException();
    }
}
