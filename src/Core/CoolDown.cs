using System;

/// <summary>
/// A value between 0 and a maximum: Heat raises it, Cool lowers it, and it is cool at 0.
/// </summary>
public class CoolDown
{
    float value;
    float maxValue;

    public CoolDown(float maxValue)
    {
        this.maxValue = maxValue;
    }

    public void Heat(float amount)
    {
        value = Math.Min(value + amount, maxValue);
    }

    public void Cool(float amount)
    {
        value = Math.Max(value - amount, 0f);
    }

    public bool IsCool()
    {
        return value <= 0f;
    }

    public float GetValue()
    {
        return value;
    }

    public float GetMaxValue()
    {
        return maxValue;
    }
}
