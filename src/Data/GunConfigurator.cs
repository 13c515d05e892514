using System;
using System.Collections.Generic;

/// <summary>
/// The configuration of one weapon: ammo, prices, rank and stats per star level.
/// </summary>
[Serializable]
public class GunConfigurator
{
    public Constants.ZCWeapon weaponName;
    public int clipSize;
    public int bulletPrice;
    public int bulletPack;
    public int maxBullet;
    public string description;
    public int rankRequire;
    public int buyNowGold;
    public int buyDollar;

    public GunTechnicalProperties baseProp;
    public List<GunUpgrade> upgrades;

    public GunTechnicalProperties GetBaseProp()
    {
        return baseProp;
    }

    public int GetMaxStarNum()
    {
        return upgrades.Count;
    }

    /// <summary>
    /// The upgrade bought at star starIdx, which takes the gun to star starIdx + 1.
    /// </summary>
    public GunUpgrade GetUpgrade(int starIdx)
    {
        return upgrades[starIdx];
    }

    /// <summary>
    /// The base stats with the change of each upgrade bought up to that star added.
    /// </summary>
    public GunTechnicalProperties GetWeaponProperties(int star)
    {
        GunTechnicalProperties p = new GunTechnicalProperties(baseProp);
        for (int i = 0; i < star && i < upgrades.Count; i++)
        {
            GunTechnicalProperties c = upgrades[i].change;
            p.dmg += c.dmg;
            p.acc += c.acc;
            p.fRate += c.fRate;
            p.reCoil += c.reCoil;
            p.reloadTime += c.reloadTime;
        }
        return p;
    }

    public GunTechnicalProperties GetMaxUpgrade()
    {
        return GetWeaponProperties(GetMaxStarNum());
    }
}
