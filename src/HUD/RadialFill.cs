using System;
using UnityEngine;

/// <summary>
/// A radial fill on a button that counts down a cool-down.
/// </summary>
public class RadialFill : MonoBehaviour
{
    public void CountDown(float sec, float maxSec)
    {
        throw new NotImplementedException();
    }
}
