using System;
using UnityEngine;

/// <summary>
/// The hand that throws a grenade: the grenade flies and blows up as a launched one does (its
/// GrenadeLauncher, with no cool-down), and the callback runs when the throw is done.
/// </summary>
public class GrenadeThrower : MonoBehaviour
{
    private float throwLen = 0.5f;

    public void Throw(Action onThrown)
    {
        GrenadeLauncher launcher = GetComponent<GrenadeLauncher>();
        launcher.Init(0);
        launcher.Fire();
        Invoker.invoke(onThrown, throwLen);
    }
}
