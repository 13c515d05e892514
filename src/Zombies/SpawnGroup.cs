using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A group of spawn points on a MarkPoint object: its children are the points.
/// </summary>
public class SpawnGroup : MonoBehaviour
{
    public Transform coordinator;

    public List<Vector3> GetSpawnPoints()
    {
        List<Vector3> points = new List<Vector3>();
        foreach (Transform t in transform)
        {
            points.Add(t.position);
        }
        return points;
    }
}
