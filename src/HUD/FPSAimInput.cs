using System;
using UnityEngine;

/// <summary>
/// Turns touch drags on the battle screen into aiming.
/// </summary>
public class FPSAimInput : MonoBehaviour
{
    public static FPSAimInput Ins;

    void Awake()
    {
        Ins = this;
    }

    public void Enable(bool enable)
    {
        throw new NotImplementedException();
    }
}
