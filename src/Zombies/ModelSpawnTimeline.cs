using System;
using System.Collections.Generic;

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

    /// <summary>
    /// The spawns of one time, in seconds from the start.
    /// </summary>
    [Serializable]
    public class TimePoint
    {
        public float time;
        public List<SpawnInfo> listSpawnInfo = new List<SpawnInfo>();
    }

    public List<TimePoint> listTimePoint = new List<TimePoint>();

    /// <summary>
    /// Groups 1 and 2 spawn three zombies each at 1 s, and two more each every 15 s after.
    /// </summary>
    public static ModelSpawnTimeline CreateSample()
    {
        ModelSpawnTimeline timeline = new ModelSpawnTimeline();
        for (int i = 0; i < 4; ++i)
        {
            TimePoint point = new TimePoint();
            point.time = 1 + 15 * i;
            for (int group = 1; group <= 2; ++group)
            {
                SpawnInfo info = new SpawnInfo();
                info.spawnGroupID = group;
                info.count = i == 0 ? 3 : 2;
                point.listSpawnInfo.Add(info);
            }
            timeline.listTimePoint.Add(point);
        }
        return timeline;
    }
}
