using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a spawn timeline, calling back with the zombies to spawn at each step.
/// </summary>
public class SpawnTimeLineReader : MonoBehaviour
{
    public void Init(ModelSpawnTimeline timeline, Action<List<ModelSpawnTimeline.SpawnInfo>> onSpawn)
    {
        throw new NotImplementedException();
    }

    public void Play()
    {
        throw new NotImplementedException();
    }
}
