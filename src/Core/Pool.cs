using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reusable instances, kept per prefab. Pooled objects are plain scene objects: one that was
/// destroyed (with its parent or by a scene load) is dropped, never handed out again.
/// </summary>
public static class Pool
{
    static readonly Dictionary<Object, List<GameObject>> freeObjects = new Dictionary<Object, List<GameObject>>();

    /// <summary>
    /// Fills the prefab's pool up to count inactive instances.
    /// </summary>
    public static void initPool(Object prefab, int count)
    {
        List<GameObject> free = GetFreeList(prefab);
        while (free.Count < count)
        {
            GameObject go = Object.Instantiate(prefab) as GameObject;
            go.SetActive(false);
            free.Add(go);
        }
    }

    /// <summary>
    /// Returns a free instance, activated, or a new instance when none is free.
    /// </summary>
    public static GameObject getGameObject(Object prefab)
    {
        List<GameObject> free = GetFreeList(prefab);
        if (free.Count > 0)
        {
            GameObject go = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
            go.SetActive(true);
            return go;
        }
        return Object.Instantiate(prefab) as GameObject;
    }

    /// <summary>
    /// Deactivates the instance and keeps it for reuse.
    /// </summary>
    public static void putBackInPool(Object prefab, GameObject go)
    {
        if (go == null)
        {
            return;
        }
        go.SetActive(false);
        List<GameObject> free = GetFreeList(prefab);
        if (!free.Contains(go))
        {
            free.Add(go);
        }
    }

    static List<GameObject> GetFreeList(Object prefab)
    {
        List<GameObject> free;
        if (!freeObjects.TryGetValue(prefab, out free))
        {
            free = new List<GameObject>();
            freeObjects[prefab] = free;
        }
        free.RemoveAll(go => go == null);
        return free;
    }
}
