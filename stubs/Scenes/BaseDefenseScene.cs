// Stand-in for the Unity editor's base defence scene: the level's player and HUD, the base's map with its slots, the
// gate's wall positions, the yard's coordinator, the failed point behind the player, and two spawn groups out in front
// with their coordinators, on ground below the camera as in the level.
using UnityEngine;

public static class BaseDefenseScene
{
    public static void Build()
    {
        LevelScene.BuildHUD(LevelScene.BuildPlayer());
        LevelScene.BuildGround();

        MainBaseHandler handler = Node.Add<MainBaseHandler>(null, "MainBaseHandler");
        Transform t = handler.transform;
        Node.Add<SpawnTimeLineReader>(t, "SpawnTimeLineReader");
        t.position = new Vector3(0, -1.3f, 0);
        handler.map = Node.Add(t, "Map").transform;
        Transform slots = Node.Add(Node.Add(handler.map, "Base").transform, "MainBaseSlotInfo").transform;
        Slot(slots, "Wall", new Vector3(0, 0, 15));
        Slot(slots, "Turrel1", new Vector3(8, 0, 12));

        handler.wallPositions = Node.Add(t, "WallPositions").transform;
        Point(handler.wallPositions, "Middle", new Vector3(0, 0, 17));
        Point(handler.wallPositions, "Left", new Vector3(-6, 0, 17));
        Point(handler.wallPositions, "Right", new Vector3(6, 0, 17));
        handler.failedPoint = Point(t, "FailedPoint", new Vector3(0, 0, -5));
        handler.yardCoord = Point(t, "YardCoord", new Vector3(0, 0, 8)).gameObject.AddComponent<Coordinator>();
        handler.yardCoord.transform.rotation = Quaternion.Euler(0, 180, 0);

        Group(1, new Vector3(-7, -1.3f, 27), Point(t, "Coord1", new Vector3(-6, 0, 22)));
        Group(2, new Vector3(7, -1.3f, 27), Point(t, "Coord2", new Vector3(6, 0, 22)));
    }

    // A slot of the base: where its upgrade stands, with the camera's place and look point to show it.
    static void Slot(Transform parent, string name, Vector3 position)
    {
        Transform slot = Point(parent, name, position);
        Point(slot, "CamPos", new Vector3(0, 3, -6));
        Point(slot, "CamLook", new Vector3(0, 1, 0));
    }

    // A spawn group facing the base, its three spawn points across it.
    static void Group(int id, Vector3 position, Transform coordinator)
    {
        SpawnGroup group = Node.Add<SpawnGroup>(null, Constants.Tag_MarkPoint_SpawnGroup + id);
        group.tag = Constants.Tag_MarkPoint;
        group.transform.position = position;
        group.transform.rotation = Quaternion.Euler(0, 180, 0);
        coordinator.rotation = group.transform.rotation;
        group.coordinator = coordinator;
        for (int i = -1; i <= 1; i++)
            Point(group.transform, "SpawnPoint", new Vector3(1.5f * i, 0, i == 0 ? 1 : 0));
    }

    static Transform Point(Transform parent, string name, Vector3 localPosition)
    {
        Transform point = Node.Add(parent, name).transform;
        point.localPosition = localPosition;
        return point;
    }
}
