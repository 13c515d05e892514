using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A group of spawn points on a MarkPoint object.
/// </summary>
public class SpawnGroup : MonoBehaviour
{
    public Transform coordinator;

    public List<Vector3> GetSpawnPoints()
    {
        throw new NotImplementedException();
    }
}
