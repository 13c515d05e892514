// Stand-in for the Unity editor's hierarchy: small helpers that the scene and prefab builders use.
using UnityEngine;
using UnityEngine.UI;

public static class Node
{
    public static GameObject Add(Transform parent, string name)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    public static T Add<T>(Transform parent, string name) where T : Component
    {
        return Add(parent, name).AddComponent<T>();
    }

    public static Text Text(Transform parent, string name, string text = "")
    {
        Text t = Add<Text>(parent, name);
        t.text = text;
        return t;
    }

    public static Button Button(Transform parent, string name)
    {
        return Add<Button>(parent, name);
    }
}
