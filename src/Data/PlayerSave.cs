using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's progress, saved as JSON in player.json under Application.persistentDataPath.
/// </summary>
[Serializable]
public class PlayerSave
{
    /// <summary>
    /// How many times a mission has been replayed.
    /// </summary>
    [Serializable]
    public class MissionRedoData
    {
        public int level;
        public int doTime;
    }

    private static PlayerSave ins;
    public static PlayerSave Ins { get { if (ins == null) Load(); return ins; } }

    public int LastRedoMissionDay;
    public List<MissionRedoData> ListMissionRedoData = new List<MissionRedoData>();
    public List<PlayerOutPostUpgrade> ListPlayerOutPostUpgrade = new List<PlayerOutPostUpgrade>();
    public int LastLoginDay;
    public int LoginStreak;
    public bool ChargedFirstTime;
    public int TimeStartToSaleOffTesla;

    public int gold;
    public int dollar;
    public int exp;
    public int armorLevel;
    public int armorHP;
    public bool infiniteBullet;
    public bool noReload;
    public bool x2Dollar;
    public bool x2Exp;
    public List<GunSave> guns = new List<GunSave>();
    public List<PlayerItem> items = new List<PlayerItem>();
    public List<int> finishedMissions = new List<int>();
    public List<TrainingMileStone> trainingMileStones = new List<TrainingMileStone>();
    public List<Quest> quests = new List<Quest>();

    static string FilePath { get { return Path.Combine(Application.persistentDataPath, "player.json"); } }

    /// <summary>
    /// Reads the save file, as at the program's start; a new player (no file) gets the defaults.
    /// </summary>
    public static void Load()
    {
        ins = File.Exists(FilePath) ? JsonUtility.FromJson<PlayerSave>(File.ReadAllText(FilePath)) : NewPlayer();
    }

    /// <summary>
    /// A new player: some gold and dollars, the M4A1 equipped, grenades and medkits, the two quests, armor level 1
    /// and the first upgrade of each slot of the main outpost unlocked and active.
    /// </summary>
    static PlayerSave NewPlayer()
    {
        Configurator cfg = Configurator.Ins;
        PlayerSave save = new PlayerSave();
        save.gold = 50;
        save.dollar = 1000;
        save.armorLevel = 1;
        save.armorHP = cfg.GetListArmorCfg()[0].hp;
        save.guns.Add(new GunSave(Constants.ZCWeapon.M4A1, true, 0, cfg.GetWeaponConfig(Constants.ZCWeapon.M4A1).maxBullet, 1));
        save.AddItem(Constants.ItemID.Grenade, 3);
        save.AddItem(Constants.ItemID.Medkit, 3);
        save.quests.Add(new Quest { id = "UpgradeWeapon", target = 3 });
        save.quests.Add(new Quest { id = "IAPPurchase", target = 1 });
        M_OutPost outPost = cfg.GetPlayerMainOutPost();
        foreach (M_Slot slot in outPost.GetListSlots())
        {
            var upgrade = cfg.GetListOutPostUpgradeCfgFromSlot(slot.upgradeType, Constants.OutPostUpgradeID.None)[0];
            save.ListPlayerOutPostUpgrade.Add(new PlayerOutPostUpgrade(outPost.GetID(), slot.uniqueID, upgrade.upgradeID, true));
        }
        return save;
    }

    public int GetGold()
    {
        return gold;
    }

    public int GetDollar()
    {
        return dollar;
    }

    public int GetRank()
    {
        return Configurator.Ins.GetRank(exp);
    }

    /// <summary>
    /// Adds experience; RankUp goes out once for each rank it reaches, with that rank.
    /// </summary>
    public void AddExp(int amount)
    {
        int rank = GetRank();
        exp += amount;
        while (rank < GetRank())
        {
            rank++;
            EventManager.fire(Constants.ZCEvent.RankUp.ToString(), rank);
        }
    }

    /// <summary>
    /// The 0-based indexes of the finished missions.
    /// </summary>
    public List<int> GetListFinishedMissionIdx()
    {
        return finishedMissions;
    }

    public MissionRedoData GetOrCreateMissionRedoData(int level)
    {
        MissionRedoData data = ListMissionRedoData.Find(d => d.level == level);
        if (data == null)
        {
            data = new MissionRedoData();
            data.level = level;
            ListMissionRedoData.Add(data);
        }
        return data;
    }

    /// <summary>
    /// The saved gun, or null when the weapon is not owned.
    /// </summary>
    public GunSave GetPlayerWeapon(Constants.ZCWeapon weapon)
    {
        return guns.Find(gun => gun.weapon == weapon);
    }

    public List<GunSave> GetListGuns()
    {
        return guns;
    }

    public int GetArmorHP()
    {
        return armorHP;
    }

    public void SetArmorHP(int hp)
    {
        armorHP = hp;
    }

    public int GetArmorLevelNum()
    {
        return armorLevel;
    }

    public bool AffordableDollar(long amount)
    {
        return dollar >= amount;
    }

    public bool AffordableGold(int amount)
    {
        return gold >= amount;
    }

    public void SubDollar(long amount)
    {
        dollar -= (int)amount;
    }

    public void SubGold(int amount)
    {
        gold -= amount;
    }

    public void AddDollar(int amount)
    {
        dollar += amount;
    }

    public void AddGold(int amount)
    {
        gold += amount;
    }

    public void AddItem(Constants.ItemID item, int amount)
    {
        GetPlayerItem(item).amount += amount;
    }

    /// <summary>
    /// The player's stock of an item; an item never had is added with amount 0.
    /// </summary>
    public PlayerItem GetPlayerItem(Constants.ItemID item)
    {
        PlayerItem owned = items.Find(i => i.itemID == item);
        if (owned == null)
        {
            owned = new PlayerItem();
            owned.itemID = item;
            items.Add(owned);
        }
        return owned;
    }

    public List<TrainingMileStone> GetListTrainingMileStone()
    {
        return trainingMileStones;
    }

    public bool IsInfiniteBullet()
    {
        return infiniteBullet;
    }

    public bool IsNoReload()
    {
        return noReload;
    }

    public bool IsX2Dollar()
    {
        return x2Dollar;
    }

    public bool IsX2Exp()
    {
        return x2Exp;
    }

    public void SetInfiniteBullet(bool on)
    {
        infiniteBullet = on;
    }

    public void SetNoReload(bool on)
    {
        noReload = on;
    }

    public void SetX2Dollar(bool on)
    {
        x2Dollar = on;
    }

    public void SetX2Exp(bool on)
    {
        x2Exp = on;
    }

    public void Save()
    {
        File.WriteAllText(FilePath, JsonUtility.ToJson(this));
    }

    /// <summary>
    /// Back to a new player's defaults, saved.
    /// </summary>
    public void Reset()
    {
        ins = NewPlayer();
        ins.Save();
    }
}
