using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the points of the yard in front of the wall.
/// </summary>
public class Coordinator : MonoBehaviour
{
    public List<Vector3> GetInterPoints(Transform wallPositions)
    {
        throw new NotImplementedException();
    }
}
