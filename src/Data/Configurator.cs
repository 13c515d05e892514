using System;
using System.Collections.Generic;

/// <summary>
/// The game's configuration, read-only: maps, weapons, armor, outposts, store and timings.
/// </summary>
public class Configurator
{
    private static Configurator ins;
    public static Configurator Ins { get { if (ins == null) ins = new Configurator(); return ins; } }

    public float GetMaxGlowValue()
    {
        throw new NotImplementedException();
    }

    public float GetMinGlowValue()
    {
        throw new NotImplementedException();
    }

    public MapDataParser.Map GetMapData(int level)
    {
        throw new NotImplementedException();
    }

    public float GetDmgMultBaseOnLimp(Constants.HitLimp limp, BaseZombie zombie)
    {
        throw new NotImplementedException();
    }

    public float GetDestroyBodySec()
    {
        throw new NotImplementedException();
    }

    public GunConfigurator GetWeaponConfig(Constants.ZCWeapon weapon)
    {
        throw new NotImplementedException();
    }

    public float GetRecoilSpeed()
    {
        throw new NotImplementedException();
    }

    public float GetM4A1VIPLaunchCoolDownTime()
    {
        throw new NotImplementedException();
    }

    public List<ArmorCfg> GetListArmorCfg()
    {
        throw new NotImplementedException();
    }

    public M_OutPost GetPlayerMainOutPost()
    {
        throw new NotImplementedException();
    }

    public List<BaseUpgradeCfg.OutPostUpgradeCfg> GetListOutPostUpgradeCfgFromSlot(Constants.M_SlotUpgradeType type, Constants.OutPostUpgradeID id)
    {
        throw new NotImplementedException();
    }

    public List<GunConfigurator> GetListGunConfig()
    {
        throw new NotImplementedException();
    }

    public List<DailyBonusCfg> GetDailyBonusCfg()
    {
        throw new NotImplementedException();
    }

    public int GetMaxSaleOffTeslaTimeInSeconds()
    {
        throw new NotImplementedException();
    }

    public int GetMaxTrainingCount()
    {
        throw new NotImplementedException();
    }

    public List<ArchievementCfg> GetListArchievementCfg()
    {
        throw new NotImplementedException();
    }

    public InAppConfig GetProductCfg(string productID)
    {
        throw new NotImplementedException();
    }

    public List<InAppConfig> GetListInappGold()
    {
        throw new NotImplementedException();
    }

    public List<InAppConfig> GetListInappCash()
    {
        throw new NotImplementedException();
    }

    public List<InAppConfig> GetListProductInapp(string kind)
    {
        throw new NotImplementedException();
    }

    public List<ItemInfo> GetItemList()
    {
        throw new NotImplementedException();
    }

    public List<BoostItemInfo> GetListBoostItemInfo()
    {
        throw new NotImplementedException();
    }

    public float GetWaveDelay()
    {
        throw new NotImplementedException();
    }
}
