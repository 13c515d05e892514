using System;

/// <summary>
/// One star upgrade of a gun: its price in dollars.
/// </summary>
[Serializable]
public class GunUpgrade
{
    public int upgradeDollar;
}
