using System;

/// <summary>
/// The configuration of one achievement: finish a number of missions for a gold reward.
/// </summary>
[Serializable]
public class ArchievementCfg
{
    public int id;
    public string desc;
    public int missions;
    public int gold;
}
