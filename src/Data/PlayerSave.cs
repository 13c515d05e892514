using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress, saved as JSON.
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
        public int doTime;
    }

    private static PlayerSave ins;
    public static PlayerSave Ins { get { if (ins == null) ins = new PlayerSave(); return ins; } }

    public int LastRedoMissionDay;
    public List<MissionRedoData> ListMissionRedoData;
    public List<PlayerOutPostUpgrade> ListPlayerOutPostUpgrade;
    public int LastLoginDay;
    public int LoginStreak;
    public bool ChargedFirstTime;
    public int TimeStartToSaleOffTesla;

    public int GetGold()
    {
        throw new NotImplementedException();
    }

    public int GetDollar()
    {
        throw new NotImplementedException();
    }

    public int GetRank()
    {
        throw new NotImplementedException();
    }

    public List<int> GetListFinishedMissionIdx()
    {
        throw new NotImplementedException();
    }

    public MissionRedoData GetOrCreateMissionRedoData(int level)
    {
        throw new NotImplementedException();
    }

    public GunSave GetPlayerWeapon(Constants.ZCWeapon weapon)
    {
        throw new NotImplementedException();
    }

    public List<GunSave> GetListGuns()
    {
        throw new NotImplementedException();
    }

    public int GetArmorHP()
    {
        throw new NotImplementedException();
    }

    public void SetArmorHP(int hp)
    {
        throw new NotImplementedException();
    }

    public int GetArmorLevelNum()
    {
        throw new NotImplementedException();
    }

    public bool AffordableDollar(int amount)
    {
        throw new NotImplementedException();
    }

    public bool AffordableGold(int amount)
    {
        throw new NotImplementedException();
    }

    public void SubDollar(long amount)
    {
        throw new NotImplementedException();
    }

    public void SubGold(int amount)
    {
        throw new NotImplementedException();
    }

    public void AddDollar(int amount)
    {
        throw new NotImplementedException();
    }

    public void AddGold(int amount)
    {
        throw new NotImplementedException();
    }

    public void AddItem(Constants.ItemID item, int amount)
    {
        throw new NotImplementedException();
    }

    public PlayerItem GetPlayerItem(Constants.ItemID item)
    {
        throw new NotImplementedException();
    }

    public List<TrainingMileStone> GetListTrainingMileStone()
    {
        throw new NotImplementedException();
    }

    public bool IsInfiniteBullet()
    {
        throw new NotImplementedException();
    }

    public bool IsNoReload()
    {
        throw new NotImplementedException();
    }

    public bool IsX2Dollar()
    {
        throw new NotImplementedException();
    }

    public bool IsX2Exp()
    {
        throw new NotImplementedException();
    }

    public void SetInfiniteBullet(bool on)
    {
        throw new NotImplementedException();
    }

    public void SetNoReload(bool on)
    {
        throw new NotImplementedException();
    }

    public void SetX2Dollar(bool on)
    {
        throw new NotImplementedException();
    }

    public void SetX2Exp(bool on)
    {
        throw new NotImplementedException();
    }

    public void Save()
    {
        throw new NotImplementedException();
    }

    public void Reset()
    {
        throw new NotImplementedException();
    }
}
