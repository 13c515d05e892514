using System;
using UnityEngine;

/// <summary>
/// Spawns walkers in the scenes that have one, once the player taps to start.
/// </summary>
public class WalkerSpawner : MonoBehaviour
{
    public static WalkerSpawner Ins;

    void Awake()
    {
        Ins = this;
    }

    public void Begin()
    {
        throw new NotImplementedException();
    }
}
