using System;

/// <summary>
/// One level of an outpost upgrade: the gains over the basic info and the price in dollars.
/// </summary>
[Serializable]
public class UpgradeInfo
{
    public float dmgPercent;
    public float fireRatePercent;
    public float hpPercent;
    public int upgradeDollarCost;
}
