/// <summary>
/// Settings fetched from the remote server, and whether fresh ones have arrived (none reach this build).
/// </summary>
public class ZCRemoteSettings
{
    private static ZCRemoteSettings ins;
    public static ZCRemoteSettings Ins { get { if (ins == null) ins = new ZCRemoteSettings(); return ins; } }

    private bool dataAvailable;

    public bool IsDataAvailable()
    {
        return dataAvailable;
    }

    public void SetDataAvailable(bool available)
    {
        dataAvailable = available;
    }
}
