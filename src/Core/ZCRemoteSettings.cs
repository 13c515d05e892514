using System;

/// <summary>
/// Settings fetched from the remote server, and whether fresh ones have arrived.
/// </summary>
public class ZCRemoteSettings
{
    private static ZCRemoteSettings ins;
    public static ZCRemoteSettings Ins { get { if (ins == null) ins = new ZCRemoteSettings(); return ins; } }

    public bool IsDataAvailable()
    {
        throw new NotImplementedException();
    }

    public void SetDataAvailable(bool available)
    {
        throw new NotImplementedException();
    }
}
