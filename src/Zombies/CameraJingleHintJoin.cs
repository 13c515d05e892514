using UnityEngine;

/// <summary>
/// Moves the flying camera slowly around its target to show it, until stopped.
/// </summary>
public class CameraJingleHintJoin : MonoBehaviour
{
    public Transform target;
    public float degreesPerSecond = 10;
    private bool running = true;

    public void Stop()
    {
        running = false;
    }

    public void Begin()
    {
        running = true;
    }

    void Update()
    {
        if (running && target != null)
            transform.position = target.position + Quaternion.AngleAxis(degreesPerSecond * Time.deltaTime, Vector3.up) * (transform.position - target.position);
    }
}
