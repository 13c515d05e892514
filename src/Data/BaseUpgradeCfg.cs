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
        public Constants.M_SlotUpgradeType upgradeType;
        public BasicInfo basicInfo;
        public List<UpgradeInfo> listUpgradeInfo;
        public int unlockByGoldCost;
        public string desc;

        /// <summary>
        /// The stats after idx levels bought: the basic info, raised by the percents of level entry idx - 1.
        /// </summary>
        public BasicInfo GetInfo(int idx)
        {
            if (idx == 0)
                return basicInfo;
            UpgradeInfo level = listUpgradeInfo[idx - 1];
            BasicInfo info = new BasicInfo();
            info.hp = (int)(basicInfo.hp * (1 + level.hpPercent));
            info.dmg = basicInfo.dmg * (1 + level.dmgPercent);
            info.fireRate = basicInfo.fireRate * (1 + level.fireRatePercent);
            return info;
        }
    }
}
