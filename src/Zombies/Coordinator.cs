using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the points of the yard in front of the wall.
/// </summary>
public class Coordinator : MonoBehaviour
{
    /// <summary>
    /// Each wall position carried along the coordinator's forward onto the line across the yard
    /// through the coordinator.
    /// </summary>
    public List<Vector3> GetInterPoints(Transform wallPositions)
    {
        List<Vector3> points = new List<Vector3>();
        Vector3 forward = transform.forward;
        foreach (Transform t in wallPositions)
        {
            points.Add(t.position + forward * Vector3.Dot(transform.position - t.position, forward));
        }
        return points;
    }
}
