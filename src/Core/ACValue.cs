using System;

/// <summary>
/// A number kept plainly (no obfuscation), read back as any numeric type. The public field lets
/// config JSON carry it as { "value": 100 }.
/// </summary>
[Serializable]
public class ACValue
{
    public long value;

    public static ACValue Create(long value)
    {
        ACValue acValue = new ACValue();
        acValue.value = value;
        return acValue;
    }

    /// <summary>
    /// The value as T. The float argument (1f at one caller, absent at another) has no meaning
    /// that the callers reveal, so it is ignored.
    /// </summary>
    public T GetSecureValue<T>(float f = 0)
    {
        return (T)Convert.ChangeType(value, typeof(T));
    }

    public T GetUnsecureValue<T>()
    {
        return (T)Convert.ChangeType(value, typeof(T));
    }

    public void SetValue(int value)
    {
        this.value = value;
    }
}
