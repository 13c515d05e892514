using System;

/// <summary>
/// The reward of one day of the daily login bonus.
/// </summary>
[Serializable]
public class DailyBonusCfg
{
    public int dollar;
    public int gold;
}
