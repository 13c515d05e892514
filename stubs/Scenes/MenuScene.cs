// Stand-in for the Unity editor's Menu scene: the Controller, kept across scenes.
using UnityEngine;

public static class MenuScene
{
    public static void Build()
    {
        var controller = new GameObject("Controller");
        controller.AddComponent<Controller>();
    }
}
