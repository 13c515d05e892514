using System;

/// <summary>
/// When and where zombies spawn in the base defense.
/// </summary>
[Serializable]
public class ModelSpawnTimeline
{
    /// <summary>
    /// One spawn: the spawn group and how many zombies.
    /// </summary>
    [Serializable]
    public class SpawnInfo
    {
        public int spawnGroupID;
        public int count;
    }

    public static ModelSpawnTimeline CreateSample()
    {
        throw new NotImplementedException();
    }
}
