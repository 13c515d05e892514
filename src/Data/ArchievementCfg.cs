using System;

/// <summary>
/// The configuration of one achievement.
/// </summary>
[Serializable]
public class ArchievementCfg
{
}
