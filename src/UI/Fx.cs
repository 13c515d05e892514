using UnityEngine;

/// <summary>
/// Tween effects on UI objects.
/// </summary>
public static class Fx
{
    /// <summary>
    /// Counts the text from fromValue up (or down) to value over the duration.
    /// </summary>
    public static void SetValue(CText text, int value, float duration, int fromValue)
    {
        LeanTween.cancel(text.gameObject);
        LeanTween.value(text.gameObject, v => text.SetText(Utils.ToCommaSeperate((long)Mathf.Round(v))), fromValue, value, duration);
    }

    /// <summary>
    /// Bounces the object to the scale and back, again after each interval.
    /// </summary>
    public static void SetBounceRepeat(GameObject go, float scale, float duration, float interval)
    {
        LeanTween.scale(go, Vector3.one * scale, duration).setLoopPingPong().setLoopCount(2)
            .setOnComplete(() => LeanTween.delayedCall(go, interval, () => SetBounceRepeat(go, scale, duration, interval)));
    }

    public static void SetBounce(GameObject go)
    {
        go.transform.localScale = Vector3.one;
        LeanTween.scale(go, Vector3.one * 1.2f, 0.1f).setLoopPingPong().setLoopCount(2);
    }
}
