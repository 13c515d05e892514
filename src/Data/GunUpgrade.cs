using System;

/// <summary>
/// One star upgrade of a gun: its price in dollars and what it adds to the gun's stats.
/// </summary>
[Serializable]
public class GunUpgrade
{
    public int upgradeDollar;
    public GunTechnicalProperties change;
}
