using UnityEngine;

/// <summary>
/// Shakes the camera it sits on: random offsets of up to amount around its place, for duration seconds.
/// </summary>
public class CameraShake : MonoBehaviour
{
    private Vector3 origin;
    private float remain;
    private float shakeAmount;

    public void ShakeCamera(float duration, float amount)
    {
        if (remain <= 0)
        {
            origin = transform.localPosition;
        }
        remain = duration;
        shakeAmount = amount;
    }

    void Update()
    {
        if (remain <= 0)
        {
            return;
        }
        remain -= Time.deltaTime;
        transform.localPosition = remain > 0 ? origin + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * shakeAmount : origin;
    }
}
