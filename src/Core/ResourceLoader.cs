using UnityEngine;

/// <summary>
/// Loads assets from Resources by path, and the shared prefabs named by Constants.ZCResName.
/// </summary>
public class ResourceLoader
{
    private static ResourceLoader ins;
    public static ResourceLoader Ins { get { if (ins == null) ins = new ResourceLoader(); return ins; } }

    public T Load<T>(string path, bool cache = false) where T : Object
    {
        throw new System.NotImplementedException();
    }

    public Object GetMiscResource(string resName)
    {
        throw new System.NotImplementedException();
    }
}
