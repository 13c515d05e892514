using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads assets from Resources by path, and the shared prefabs named by Constants.ZCResName (under "Misc/").
/// </summary>
public class ResourceLoader
{
    private static ResourceLoader ins;
    public static ResourceLoader Ins { get { if (ins == null) ins = new ResourceLoader(); return ins; } }

    private readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

    public T Load<T>(string path, bool cache = false) where T : Object
    {
        Object obj;
        if (this.cache.TryGetValue(path, out obj) && obj is T)
            return (T)obj;
        T loaded = Resources.Load<T>(path);
        if (cache && loaded != null)
            this.cache[path] = loaded;
        return loaded;
    }

    public Object GetMiscResource(string resName)
    {
        return Load<Object>("Misc/" + resName, true);
    }

    /// <summary>
    /// Loads every ZCResName prefab, then tells the scene's scripts that they can use them.
    /// </summary>
    public void LoadMiscResources()
    {
        foreach (Constants.ZCResName res in System.Enum.GetValues(typeof(Constants.ZCResName)))
            if (res != Constants.ZCResName.None)
                GetMiscResource(res.ToString());
        EventManager.fire(Constants.ZCEvent.ResourceLoaded.ToString());
    }
}
