// Stand-in for the Unity editor's scenes and prefabs: builds each scene and prefab that the game loads, with just
// the named children, components, tags, layers, colliders and inspector fields that its scripts look up. Plain boxes, no art.
using UnityEngine;

public static class GameScenes
{
    static bool registered;

    /// <summary>Registers every scene and prefab with the engine stand-in; the start and the tests call it first.</summary>
    public static void Register()
    {
        if (registered)
            return;
        registered = true;
        Assets.AddScene("Menu", MenuScene.Build);
        MenuPrefabs.Register();
        ShopPrefabs.Register();
        foreach (string map in new[] { "City", "Farm", "Factory" })
            Assets.AddScene(map, LevelScene.Build);
        WeaponPrefabs.Register();
        ZombiePrefabs.Register();
        Assets.AddScene("MainBaseDefense", BaseDefenseScene.Build);
    }
}
