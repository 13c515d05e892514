using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Constants;

/// <summary>
/// The Controller's mission part: the chosen map's level scene loaded behind the loading screen, the player armed
/// with the two equipped guns, and the mission's end: on success the reward and the mission saved, then the Menu.
/// </summary>
public partial class Controller
{
    private const float missionEndDelay = 3;

    private MapDataParser.Map chosenMap;
    private bool replay;
    // The rank before a won mission's reward: back in the Menu, the world map hears each rank gained.
    private int rankBeforeReward = int.MaxValue;

    // Static handlers: registering them again (a new Controller) adds nothing.
    void InitMissions()
    {
        EventManager.registerIfNotRegister(ZCEvent.OnChooseLevel.ToString(), OnChooseLevel);
        EventManager.registerIfNotRegister(ZCEvent.OnQuickPlay.ToString(), data => Ins.LoadMission());
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    /// <summary>A replay of a finished mission, with the replay's reward.</summary>
    public void SetChooseMap(MapDataParser.Map map)
    {
        chosenMap = map;
        replay = true;
    }

    public void SetChooseMapLevel(int level)
    {
        chosenMap = Configurator.Ins.GetMapData(level);
        replay = false;
    }

    public MapDataParser.Map GetChooseMap()
    {
        return chosenMap;
    }

    // An int level, or null for the map set by SetChooseMap.
    static void OnChooseLevel(object level)
    {
        if (level != null)
            Ins.SetChooseMapLevel((int)level);
        Ins.LoadMission();
    }

    void LoadMission()
    {
        LoadingHandler.Ins.ShowLoading();
        SceneManager.LoadScene(chosenMap.mapName);
    }

    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (Ins != null && Ins.chosenMap != null && scene.name == Ins.chosenMap.mapName)
            ArmPlayer();
        while (Ins != null && scene.name == "Menu" && Ins.rankBeforeReward < PlayerSave.Ins.GetRank())
            EventManager.fire(ZCEvent.RankUp.ToString(), ++Ins.rankBeforeReward);
        EventManager.fire(ZCEvent.OnSceneLoaded.ToString(), scene);
    }

    // Right after a battle scene loads, before the HUD's Start: the player takes the two equipped guns.
    static void ArmPlayer()
    {
        List<GunSave> guns = PlayerSave.Ins.GetListGuns().FindAll(gun => gun.equipped);
        Ins.GetPlayer().CreateWeapon(guns[0].weapon, guns.Count > 1 ? guns[1].weapon : ZCWeapon.None);
        ResourceLoader.Ins.LoadMiscResources();
    }

    /// <summary>
    /// A won mission adds the map's reward (dollars and experience doubled by the X2 boosts) and is saved as
    /// finished, or a replay counts one more time; won or lost, the Menu comes back after a while.
    /// </summary>
    public void EndMission(bool success)
    {
        if (success)
        {
            EventManager.fire(ZCEvent.OnMissionSuccess.ToString());
            PlayerSave save = PlayerSave.Ins;
            save.AddDollar(chosenMap.reward.dollar * (save.IsX2Dollar() ? 2 : 1));
            save.AddGold(chosenMap.reward.gold);
            rankBeforeReward = save.GetRank();
            save.AddExp(chosenMap.reward.exp * (save.IsX2Exp() ? 2 : 1));
            if (replay)
                save.GetOrCreateMissionRedoData(chosenMap.level).doTime++;
            else if (!save.GetListFinishedMissionIdx().Contains(chosenMap.level - 1))
                save.GetListFinishedMissionIdx().Add(chosenMap.level - 1);
            save.Save();
        }
        Invoker.invoke(() =>
        {
            if (SceneManager.GetActiveScene().name != "Menu")
                SceneManager.LoadScene("Menu");
        }, missionEndDelay);
    }
}
