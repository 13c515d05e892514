using System;
using UnityEngine;

/// <summary>
/// Throws a hand grenade and calls back when the throw is done.
/// </summary>
public class GrenadeThrower : MonoBehaviour
{
    public void Throw(Action onThrown)
    {
        throw new NotImplementedException();
    }
}
