using System;
using System.Collections.Generic;

/// <summary>
/// The configuration of the outpost upgrades.
/// </summary>
public class BaseUpgradeCfg
{
    /// <summary>
    /// The stats of an upgrade at one level.
    /// </summary>
    [Serializable]
    public class BasicInfo
    {
        public int hp;
        public float dmg;
        public float fireRate;
    }

    /// <summary>
    /// One upgrade: its basic stats, its levels and its unlock price in gold.
    /// </summary>
    [Serializable]
    public class OutPostUpgradeCfg
    {
        public Constants.OutPostUpgradeID upgradeID;
        public BasicInfo basicInfo;
        public List<UpgradeInfo> listUpgradeInfo;
        public int unlockByGoldCost;
        public string desc;

        public BasicInfo GetInfo(int idx)
        {
            throw new NotImplementedException();
        }
    }
}
