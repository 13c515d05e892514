/*
 * Parses five JSON assets from Resources/Config (maps, game, guns, outpost and store) into one
 * instance and answers lookups from it. The Ins getter runs Load on first use. Load publishes the
 * instance only after every file has parsed, so if a read throws, ins stays null and the next
 * access tries again. Store entries become ItemInfo and InAppConfig objects. The other getters
 * return the parsed lists themselves, so a caller that changes one changes it for everyone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's configuration, read-only: maps, weapons, armor, outposts, store and timings, read from
/// Resources/Config/*.json.
/// </summary>
public class Configurator
{
    [Serializable]
    class GameValues
    {
        public float destroyBodySec;
        public float recoilSpeed;
        public float m4a1VIPLaunchCoolDownTime;
        public float minGlowValue;
        public float maxGlowValue;
        public int maxSaleOffTeslaTimeInSeconds;
        public int maxTrainingCount;
        public float waveDelay;
        /// <summary>
        /// Indexed by the numeric value of Constants.HitLimp, so the entries in the game file must
        /// follow that enum's order.
        /// </summary>
        public List<float> dmgMultByLimp;
        /// <summary>
        /// Ascending experience thresholds, one for each rank; GetRank counts how many of them are
        /// reached.
        /// </summary>
        public List<int> rankExp;
        public List<ArmorCfg> armors;
        public List<DailyBonusCfg> dailyBonus;
        public List<ArchievementCfg> archievements;
    }

    [Serializable]
    class GunList
    {
        public List<GunConfigurator> guns;
    }

    [Serializable]
    class ItemEntry
    {
        public Constants.Item name;
        public int amount;
        public int priceGold;
        public int bonus;
    }

    [Serializable]
    class InAppEntry
    {
        public long amount;
        public float dollar;
        public int bonus;
        public string storeAbstractID;
        public string storeID = "";
    }

    [Serializable]
    class StoreCfg
    {
        public List<ItemEntry> items;
        public List<BoostItemInfo> boosts;
        public List<InAppEntry> inApps;
    }

    [Serializable]
    class OutPostCfg
    {
        public M_OutPost outPost;
        public List<BaseUpgradeCfg.OutPostUpgradeCfg> upgrades;
    }

    private static Configurator ins;
    public static Configurator Ins { get { if (ins == null) Load(); return ins; } }

    private List<MapDataParser.Map> maps;
    private GameValues values;
    private List<GunConfigurator> guns;
    private List<ItemInfo> items = new List<ItemInfo>();
    private List<BoostItemInfo> boosts;
    private List<InAppConfig> inApps = new List<InAppConfig>();
    private OutPostCfg outPostCfg;

    public static void Load()
    {
        Configurator cfg = new Configurator();
        // The maps text goes through MapDataParser rather than JsonUtility.
        cfg.maps = MapDataParser.Parse(Read("maps"));
        cfg.values = JsonUtility.FromJson<GameValues>(Read("game"));
        cfg.guns = JsonUtility.FromJson<GunList>(Read("guns")).guns;
        cfg.outPostCfg = JsonUtility.FromJson<OutPostCfg>(Read("outpost"));
        StoreCfg store = JsonUtility.FromJson<StoreCfg>(Read("store"));
        cfg.boosts = store.boosts;
        // Store entries are copied into ItemInfo objects, keeping amount, price and bonus.
        foreach (ItemEntry e in store.items)
            cfg.items.Add(new ItemInfo(e.name, e.amount, e.priceGold, e.bonus));
        foreach (InAppEntry e in store.inApps)
            cfg.inApps.Add(new InAppConfig(e.amount, e.dollar, e.bonus, e.storeAbstractID, e.storeID));
        // Assigned last so that Ins never sees a partly filled configuration.
        ins = cfg;
    }

    static string Read(string name)
    {
        // Loaded without caching. If the asset is missing, Resources.Load gives null, reading
        // .text throws, and the whole Load stops.
        return ResourceLoader.Ins.Load<TextAsset>("Config/" + name).text;
    }

    public float GetMaxGlowValue()
    {
        return values.maxGlowValue;
    }

    public float GetMinGlowValue()
    {
        return values.minGlowValue;
    }

    /// <summary>
    /// The map of a 1-based level, or null past the last one.
    /// </summary>
    public MapDataParser.Map GetMapData(int level)
    {
        // Matches on each map's level field, not its position in the list, so the order of maps in
        // the file does not matter.
        return maps.Find(map => map.level == level);
    }

    /// <summary>
    /// The damage multiplier of a hit on a limb; the same for every zombie.
    /// </summary>
    public float GetDmgMultBaseOnLimp(Constants.HitLimp limp, BaseZombie zombie)
    {
        // The zombie argument is not read; only the limb's enum value picks the entry.
        return values.dmgMultByLimp[(int)limp];
    }

    public float GetDestroyBodySec()
    {
        return values.destroyBodySec;
    }

    public GunConfigurator GetWeaponConfig(Constants.ZCWeapon weapon)
    {
        // Returns the first gun with this weapon name, or null when the weapon has no entry.
        return guns.Find(gun => gun.weaponName == weapon);
    }

    public float GetRecoilSpeed()
    {
        return values.recoilSpeed;
    }

    public float GetM4A1VIPLaunchCoolDownTime()
    {
        return values.m4a1VIPLaunchCoolDownTime;
    }

    public List<ArmorCfg> GetListArmorCfg()
    {
        return values.armors;
    }

    public M_OutPost GetPlayerMainOutPost()
    {
        return outPostCfg.outPost;
    }

    /// <summary>
    /// The upgrade configs of a slot type; with an id other than None, only that upgrade's.
    /// </summary>
    public List<BaseUpgradeCfg.OutPostUpgradeCfg> GetListOutPostUpgradeCfgFromSlot(Constants.M_SlotUpgradeType type, Constants.OutPostUpgradeID id)
    {
        // With id None, this returns every upgrade of the slot type in file order; NewPlayer takes
        // entry [0] as each slot's starting upgrade.
        return outPostCfg.upgrades.FindAll(u => u.upgradeType == type && (id == Constants.OutPostUpgradeID.None || u.upgradeID == id));
    }

    public List<GunConfigurator> GetListGunConfig()
    {
        return guns;
    }

    public List<DailyBonusCfg> GetDailyBonusCfg()
    {
        return values.dailyBonus;
    }

    public int GetMaxSaleOffTeslaTimeInSeconds()
    {
        return values.maxSaleOffTeslaTimeInSeconds;
    }

    public int GetMaxTrainingCount()
    {
        return values.maxTrainingCount;
    }

    public List<ArchievementCfg> GetListArchievementCfg()
    {
        return values.archievements;
    }

    /// <summary>
    /// The rank reached with this experience: ranks start at 1, each next one needs its entry of rankExp.
    /// </summary>
    public int GetRank(int exp)
    {
        int rank = 0;
        // Example: with rankExp [0, 100, 250] and exp 120, the thresholds 0 and 100 pass and 250
        // stops the loop, giving 2. With an empty list the result is 0.
        while (rank < values.rankExp.Count && exp >= values.rankExp[rank])
            rank++;
        return rank;
    }

    public InAppConfig GetProductCfg(string productID)
    {
        // Accepts either the store-specific ID or the abstract ID; the first product that matches
        // wins.
        return inApps.Find(p => p.storeID == productID || p.storeAbstractID == productID);
    }

    public List<InAppConfig> GetListInappGold()
    {
        return GetListProductInapp("gold");
    }

    public List<InAppConfig> GetListInappCash()
    {
        return GetListProductInapp("cash");
    }

    /// <summary>
    /// The in-app products whose abstract ID contains kind ("gold" or "cash").
    /// </summary>
    public List<InAppConfig> GetListProductInapp(string kind)
    {
        // String.Contains is case-sensitive, so an abstract ID such as "pack_gold_1" matches
        // "gold" but "Gold" would not.
        return inApps.FindAll(p => p.storeAbstractID.Contains(kind));
    }

    public List<ItemInfo> GetItemList()
    {
        return items;
    }

    public List<BoostItemInfo> GetListBoostItemInfo()
    {
        return boosts;
    }

    public float GetWaveDelay()
    {
        return values.waveDelay;
    }
}
