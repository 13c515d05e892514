using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a spawn timeline, calling back with the zombies to spawn at each step.
/// </summary>
public class SpawnTimeLineReader : MonoBehaviour
{
    ModelSpawnTimeline timeline;
    Action<List<ModelSpawnTimeline.SpawnInfo>> onSpawn;
    bool playing;
    float elapsed;
    int nextIdx;

    public void Init(ModelSpawnTimeline timeline, Action<List<ModelSpawnTimeline.SpawnInfo>> onSpawn)
    {
        this.timeline = timeline;
        this.onSpawn = onSpawn;
        playing = false;
    }

    /// <summary>
    /// Starts the timeline from its beginning; each time point calls back once when its time comes.
    /// </summary>
    public void Play()
    {
        playing = true;
        elapsed = 0;
        nextIdx = 0;
    }

    void Update()
    {
        if (!playing)
            return;
        elapsed += Time.deltaTime;
        while (nextIdx < timeline.listTimePoint.Count && timeline.listTimePoint[nextIdx].time <= elapsed)
        {
            onSpawn(timeline.listTimePoint[nextIdx++].listSpawnInfo);
        }
        playing = nextIdx < timeline.listTimePoint.Count;
    }
}
