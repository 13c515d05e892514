using System;

/// <summary>
/// The configuration of one achievement: finish a number of missions.
/// </summary>
[Serializable]
public class ArchievementCfg
{
    public int missions;
}
