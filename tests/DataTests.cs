/*
 * Compares Configurator's getters with the JSON config files next to the test binary and runs
 * MapDataParser on inline JSON. It also checks that PlayerSave round-trips through its save file,
 * resets, raises ranks and adds weapon upgrades by star. The constructor loads the save before
 * each test, so PlayerSave.Ins starts as the one on disk. Save comparisons use JsonUtility's JSON
 * of the whole object, so any field that differs fails them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;
using static Constants;

public class DataTests : GameTest
{
    public DataTests()
    {
        PlayerSave.Load();
    }

    static JsonElement ConfigJson(string name)
    {
        // Reads from Resources/Config under the test binary's folder.
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Config", name + ".json");
        return JsonDocument.Parse(File.ReadAllText(path)).RootElement;
    }

    static string SaveFile { get { return Path.Combine(Application.persistentDataPath, "player.json"); } }

    [Fact]
    public void ConfigGettersAgreeWithTheFiles()
    {
        var cfg = Configurator.Ins;
        var game = ConfigJson("game");
        Assert.Equal(game.GetProperty("waveDelay").GetSingle(), cfg.GetWaveDelay());
        Assert.Equal(game.GetProperty("maxSaleOffTeslaTimeInSeconds").GetInt32(), cfg.GetMaxSaleOffTeslaTimeInSeconds());
        // dmgMultByLimp is an array indexed by the HitLimp value.
        Assert.Equal(game.GetProperty("dmgMultByLimp")[(int)HitLimp.Head].GetSingle(), cfg.GetDmgMultBaseOnLimp(HitLimp.Head, null));
        Assert.True(cfg.GetMinGlowValue() < cfg.GetMaxGlowValue());
        Assert.Equal(game.GetProperty("armors")[1].GetProperty("hp").GetInt32(), cfg.GetListArmorCfg()[1].hp);
        Assert.Equal(game.GetProperty("dailyBonus").GetArrayLength(), cfg.GetDailyBonusCfg().Count);
        Assert.Equal(game.GetProperty("archievements").GetArrayLength(), cfg.GetListArchievementCfg().Count);

        var map = ConfigJson("maps").GetProperty("maps")[1];
        // GetMapData counts from 1: map 2 is the file's element 1, and one past the last map gives
        // null.
        Assert.Equal(map.GetProperty("mapName").GetString(), cfg.GetMapData(2).mapName);
        Assert.Equal(map.GetProperty("reward").GetProperty("exp").GetInt32(), cfg.GetMapData(2).reward.exp);
        Assert.Null(cfg.GetMapData(ConfigJson("maps").GetProperty("maps").GetArrayLength() + 1));

        // Every weapon but None must have a config that carries its own name.
        foreach (ZCWeapon weapon in Enum.GetValues<ZCWeapon>().Where(w => w != ZCWeapon.None))
            Assert.Equal(weapon, cfg.GetWeaponConfig(weapon).weaponName);
        var ksg = ConfigJson("guns").GetProperty("guns").EnumerateArray().First(g => g.GetProperty("weaponName").GetInt32() == (int)ZCWeapon.KSG);
        Assert.Equal(ksg.GetProperty("buyDollar").GetInt32(), cfg.GetWeaponConfig(ZCWeapon.KSG).buyDollar);

        var store = ConfigJson("store");
        Assert.Equal(new[] { Item.Grenade, Item.Medkit }, cfg.GetItemList().Select(i => i.name));
        Assert.Equal(Enum.GetValues<BoostItem>(), cfg.GetListBoostItemInfo().Select(b => b.name));
        // Each in-app product goes to either the gold list or the cash list, and every cash
        // product has "cash" in its store id.
        Assert.Equal(store.GetProperty("inApps").GetArrayLength(), cfg.GetListInappGold().Count + cfg.GetListInappCash().Count);
        Assert.All(cfg.GetListInappCash(), p => Assert.Contains("cash", p.storeAbstractID));
        Assert.Equal(550, cfg.GetProductCfg("gold_2").amount.GetSecureValue<long>());

        var outPost = cfg.GetPlayerMainOutPost();
        Assert.Equal(M_SlotUpgradeType.Wall, outPost.GetSlot("Wall").upgradeType);
        Assert.Equal(M_SlotUpgradeType.Turrel, outPost.GetSlot("Turrel1").upgradeType);
        var walls = cfg.GetListOutPostUpgradeCfgFromSlot(M_SlotUpgradeType.Wall, OutPostUpgradeID.None);
        // With None as the current upgrade, the Wall slot offers Wall1 and Wall2. From Wall2 it
        // offers that upgrade alone, whose hp is 1000 at index 0 and 1500 at index 2.
        Assert.Equal(new[] { OutPostUpgradeID.Wall1, OutPostUpgradeID.Wall2 }, walls.Select(u => u.upgradeID));
        var wall2 = cfg.GetListOutPostUpgradeCfgFromSlot(M_SlotUpgradeType.Wall, OutPostUpgradeID.Wall2).Single();
        Assert.Equal(1000, wall2.GetInfo(0).hp);
        Assert.Equal(1500, wall2.GetInfo(2).hp);
    }

    [Fact]
    public void MapDataParserParsesItsJson()
    {
        var maps = MapDataParser.Parse("{\"maps\":[{\"level\":1,\"mapName\":\"City\",\"reward\":{\"dollar\":10,\"exp\":5}," +
            "\"spawnData\":{\"hitPointMul\":1.5,\"waves\":[{\"spawnTime\":\"0\",\"walker\":3,\"bat\":2}]}}]}");
        Assert.Equal(1.5f, maps[0].spawnData.hitPointMul);
        Assert.Equal(2, maps[0].spawnData.waves[0].bat);
        // Clone copies the reward too, so changing the copy's dollar leaves the original at 10.
        var copy = (MapDataParser.Map)maps[0].Clone();
        copy.reward.dollar = 2;
        Assert.Equal(10, maps[0].reward.dollar);
        Assert.Equal("City", copy.mapName);

        Assert.Equal(3, MapDataParser.ParseDataConfigFile("{\"path\":\"cfg\",\"version\":3}").version);
        var special = MapDataParser.ParseSpecicalCase("{\"listOpenChest\":[{\"mission\":2,\"amount\":1,\"rewardItem\":\"Medkit\"}]}");
        Assert.Equal(ItemID.Medkit, special.listOpenChest[0].GetItem());

        var other = MapDataParser.ParseOtherConfig("{\"listChestItemconfig\":[{\"itemID\":\"Grenade\",\"amount\":4,\"chance\":0.5}]," +
            "\"listChestItemConfigRedo\":[{\"itemID\":\"Bazooka\",\"amount\":1}],\"specialCase\":{}}");
        Assert.True(other.IsIntegrity());
        Assert.Equal(ItemID.Grenade, other.listChestItemconfig[0].GetItem());
        Assert.Equal(4, other.listChestItemconfig[0].GetACVAmount_Int().GetSecureValue<int>());
        // The redo entry's item id does not resolve, and GetItem throws ArgumentException.
        Assert.Throws<ArgumentException>(() => other.listChestItemConfigRedo[0].GetItem());
        // With an empty chest list and the other parts missing, the config fails IsIntegrity.
        Assert.False(MapDataParser.ParseOtherConfig("{\"listChestItemconfig\":[]}").IsIntegrity());
    }

    [Fact]
    public void TheSaveIsLoadedAgainAtTheNextStart()
    {
        var save = PlayerSave.Ins;
        save.AddGold(7);
        save.GetListGuns().Add(new GunSave(ZCWeapon.KSG, false, 2, 8, 1));
        save.GetOrCreateMissionRedoData(2).doTime = 3;
        save.GetListFinishedMissionIdx().Add(0);
        save.SetX2Exp(true);
        save.TimeStartToSaleOffTesla = 1;
        // Each kind of change is saved here: gold, an added gun, mission redo data, a finished
        // mission, the X2 exp flag and the Tesla sale start.
        save.Save();
        string saved = JsonUtility.ToJson(save);

        // Loading the Menu reads the save into a new PlayerSave, whose JSON must match the saved
        // one field for field.
        Host.LoadSceneNow("Menu");
        Assert.NotSame(save, PlayerSave.Ins);
        Assert.Equal(saved, JsonUtility.ToJson(PlayerSave.Ins));
        Assert.Equal(2, PlayerSave.Ins.GetPlayerWeapon(ZCWeapon.KSG).currentStarIdx);

        PlayerSave.Ins.AddDollar(5);
        // Two schedules write nothing at once; the file holds the new dollars within two frames.
        Controller.Ins.SchedulePlayerSave();
        Controller.Ins.SchedulePlayerSave();
        Assert.DoesNotContain("\"dollar\":" + PlayerSave.Ins.GetDollar(), File.ReadAllText(SaveFile));
        Host.Run(2 * Host.FrameTime);
        Assert.Contains("\"dollar\":" + PlayerSave.Ins.GetDollar(), File.ReadAllText(SaveFile));

        var controller = Controller.Ins;
        // Loading the Menu again keeps the existing Controller, and it stays the only one.
        Host.LoadSceneNow("Menu");
        Host.Step();
        Assert.Same(controller, Controller.Ins);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Controller>());
    }

    [Fact]
    public void ResetGoesBackToANewPlayer()
    {
        string fresh = JsonUtility.ToJson(PlayerSave.Ins);
        PlayerSave.Ins.AddGold(100);
        PlayerSave.Ins.GetListGuns().Clear();
        PlayerSave.Ins.Save();

        // Reset alone restores the fresh JSON, and loading afterwards gives it again, so Reset
        // also replaced what was on disk.
        PlayerSave.Ins.Reset();
        Assert.Equal(fresh, JsonUtility.ToJson(PlayerSave.Ins));
        PlayerSave.Load();
        Assert.Equal(fresh, JsonUtility.ToJson(PlayerSave.Ins));
    }

    [Fact]
    public void WeaponPropertiesAddTheUpgradesUpToTheStar()
    {
        var gun = Configurator.Ins.GetWeaponConfig(ZCWeapon.AK47);
        var base0 = gun.GetBaseProp();
        // Star 0 equals the base. Star 2 adds the first two upgrades' changes to dmg and
        // reloadTime, and its acc ends below the base.
        Assert.Equal(base0.dmg, gun.GetWeaponProperties(0).dmg);
        var star2 = gun.GetWeaponProperties(2);
        Assert.Equal(base0.dmg + gun.GetUpgrade(0).change.dmg + gun.GetUpgrade(1).change.dmg, star2.dmg, 3);
        Assert.Equal(base0.reloadTime + gun.GetUpgrade(0).change.reloadTime + gun.GetUpgrade(1).change.reloadTime, star2.reloadTime, 3);
        Assert.True(star2.acc < base0.acc);
        // The top star gives GetMaxUpgrade's fire rate, and computing stars leaves the base dmg
        // unchanged.
        Assert.Equal(gun.GetWeaponProperties(gun.GetMaxStarNum()).fRate, gun.GetMaxUpgrade().fRate);
        Assert.Equal(base0.dmg, gun.GetBaseProp().dmg);
    }

    [Fact]
    public void RankUpFiresOncePerRank()
    {
        var ranks = new List<object>();
        EventManager.registerIfNotRegister(ZCEvent.RankUp.ToString(), ranks.Add);
        var save = PlayerSave.Ins;
        // 99 exp raises no rank and the 100th reaches rank 2, while 10 more raise nothing. Then
        // 600 more fire ranks 3, 4 and 5, each as its own event.
        save.AddExp(99);
        Assert.Empty(ranks);
        save.AddExp(1);
        save.AddExp(10);
        Assert.Equal(new object[] { 2 }, ranks);
        save.AddExp(600);
        Assert.Equal(new object[] { 2, 3, 4, 5 }, ranks);
        Assert.Equal(5, save.GetRank());
        EventManager.removeListener(ZCEvent.RankUp.ToString(), ranks.Add);
    }
}
