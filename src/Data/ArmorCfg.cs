using System;

/// <summary>
/// One armor level: its hit points.
/// </summary>
[Serializable]
public class ArmorCfg
{
    public int hp;
}
