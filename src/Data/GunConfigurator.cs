using System;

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

    public GunTechnicalProperties GetBaseProp()
    {
        throw new NotImplementedException();
    }

    public int GetMaxStarNum()
    {
        throw new NotImplementedException();
    }

    public GunUpgrade GetUpgrade(int starIdx)
    {
        throw new NotImplementedException();
    }

    public GunTechnicalProperties GetWeaponProperties(int star)
    {
        throw new NotImplementedException();
    }

    public GunTechnicalProperties GetMaxUpgrade()
    {
        throw new NotImplementedException();
    }
}
