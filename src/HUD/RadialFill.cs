using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A radial fill on a button that counts a cool-down down: full at the maximum, empty when cool.
/// </summary>
public class RadialFill : MonoBehaviour
{
    private Image fill;
    private float remain;
    private float max = 1;

    void Awake()
    {
        fill = GetComponent<Image>();
    }

    public void CountDown(float sec, float maxSec)
    {
        remain = sec;
        max = maxSec;
    }

    void Update()
    {
        remain = Mathf.Max(remain - Time.deltaTime, 0);
        fill.fillAmount = max > 0 ? remain / max : 0;
    }
}
