/*
 * Drives the Menu scene through its UI as a player would: the world map's buttons, the daily login
 * dialog, the top menu, the loading screen, Massacre replays, the Tesla sale, the quest marks and
 * the designer tool box. A test edits PlayerSave.Ins first and then calls StartGame, which saves
 * that state, resets the host and loads Menu again, so a change to the save must come before that
 * call for the scene to see it. The helpers find objects by hierarchy path, count only objects
 * active in the hierarchy as shown, press buttons by invoking onClick and then let game time pass.
 * Record captures EventManager events as "name data" strings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Constants;

public class MenuTests : GameTest
{
    /// <summary>
    /// Day of the year, the unit LastLoginDay and LastRedoMissionDay are kept in, so Today - 1
    /// stands for yesterday in the login tests.
    /// </summary>
    static int Today { get { return Utils.GetCurrentDayOfYear(); } }

    // The Controller loads this test's (empty) save.
    public MenuTests()
    {
        Host.LoadSceneNow("Menu");
        Host.Reset();
    }

    // A new run of the game, as a player starts it: the save as the test leaves it, then the Menu scene.
    static void StartGame(params int[] finishedMissions)
    {
        // The private static processDailyLogin flag is set through reflection before each start,
        // so every simulated run goes through the daily login handling again.
        typeof(WorldMapScene).GetField("processDailyLogin", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        // StartGame(0) makes a returning player who has finished the first mission. StartGame()
        // with no indices keeps a new player, who gets the tutorial instead of the daily dialog.
        foreach (int idx in finishedMissions)
            PlayerSave.Ins.GetListFinishedMissionIdx().Add(idx);
        // Saved first so that the Menu loaded next, whose Controller loads the save, finds these
        // edits.
        PlayerSave.Ins.Save();
        Host.Reset();
        Host.LoadSceneNow("Menu");
        // Lets 0.2 seconds of game time pass so the scene's start-up, such as opening the daily
        // dialog, has happened before the test looks.
        Host.Run(0.2f);
    }

    static GameObject At(string path) { return Host.FindPath(path); }
    /// <summary>
    /// A missing object and one under an inactive parent both count as not shown, so a child of a
    /// closed screen is not shown.
    /// </summary>
    static bool Shown(string path) { return At(path) != null && At(path).activeInHierarchy; }
    static string TextAt(string path) { return At(path).GetComponent<Text>().text; }

    /// <summary>
    /// Fails when the button is not shown but does not check interactable. It then lets 0.1 seconds
    /// pass so handlers run and dialogs open before the next assertion.
    /// </summary>
    static void Click(string path)
    {
        Assert.True(Shown(path), path + " is not shown");
        At(path).GetComponent<Button>().onClick.Invoke();
        Host.Run(0.1f);
    }

    /// <summary>
    /// Registers one listener per event that adds "event data" to the returned list. An event fired
    /// with null data gives its name and a trailing space, as the "FirstTimePlay " entry shows. The
    /// foreach variable is fresh on each pass, so every listener records its own event name.
    /// </summary>
    static List<string> Record(params ZCEvent[] events)
    {
        var fired = new List<string>();
        foreach (ZCEvent e in events)
            EventManager.registerIfNotRegister(e.ToString(), data => fired.Add(e + " " + data));
        return fired;
    }

    /// <summary>
    /// Sets the last login the given number of days back, with the given streak, starts a returning
    /// player and returns the streak the start left. Login(1, 2) means yesterday on day 2 and gives
    /// 3.
    /// </summary>
    static int Login(int lastLoginDaysAgo, int streak)
    {
        PlayerSave.Ins.LastLoginDay = Today - lastLoginDaysAgo;
        PlayerSave.Ins.LoginStreak = streak;
        StartGame(0);
        return PlayerSave.Ins.LoginStreak;
    }

    [Fact]
    public void LoginStreakCountsOnConsecutiveDaysRestartsAfterASkipAndWrapsAfterTheLastBonus()
    {
        // The number of daily bonus entries, which is the last streak day; one more consecutive
        // login after it starts again at 1.
        int last = Configurator.Ins.GetDailyBonusCfg().Count;
        Assert.Equal(3, Login(1, 2));
        Assert.Equal("Day 3", TextAt("DialogDailyLogin/Day"));
        Assert.Equal(Today, PlayerSave.Ins.LastLoginDay);
        // A last login three days ago skips two days, so the streak of 2 restarts at 1 instead of
        // reaching 3.
        Assert.Equal(1, Login(3, 2));
        // Logging in on the day after the last bonus day wraps around to day 1.
        Assert.Equal(1, Login(1, last));
        Click("DialogDailyLogin/btnClose");
        Assert.False(Shown("DialogDailyLogin"));

        // Once a day: a second start the same day neither counts nor shows the dialog.
        StartGame();
        Assert.Equal(1, PlayerSave.Ins.LoginStreak);
        // Not merely hidden: no dialog object exists at all.
        Assert.Null(At("DialogDailyLogin"));
    }

    [Fact]
    public void TheDailyBonusIsGivenOnceADay()
    {
        // The first entry is day 1's bonus, the one both a new player and a restarted streak
        // receive.
        DailyBonusCfg bonus = Configurator.Ins.GetDailyBonusCfg()[0];
        int dollar = PlayerSave.Ins.GetDollar();
        // A new player's world map (the tutorial's) records no day: the button's dialog gives the bonus once.
        StartGame();
        // The dialog is opened and closed twice from the world map button, yet the dollars rise by
        // only one bonus.
        for (int i = 0; i < 2; i++)
        {
            Click("WorldMap/btnDailyLogin");
            Click("DialogDailyLogin/btnClose");
        }
        Assert.Equal(dollar + bonus.dollar, PlayerSave.Ins.GetDollar());

        int gold = PlayerSave.Ins.GetGold();
        dollar = PlayerSave.Ins.GetDollar();
        // A streak of 0 with a login yesterday makes today day 1, so the day-1 bonus is added to
        // both gold and dollars.
        Login(1, 0);
        Assert.Equal(gold + bonus.gold, PlayerSave.Ins.GetGold());
        Assert.Equal(dollar + bonus.dollar, PlayerSave.Ins.GetDollar());

        Click("DialogDailyLogin/btnClose");
        // Opening the dialog again by its button on the same day shows day 1 but pays nothing
        // more.
        Click("WorldMap/btnDailyLogin");
        Assert.Equal("Day 1", TextAt("DialogDailyLogin/Day"));
        Assert.Equal(dollar + bonus.dollar, PlayerSave.Ins.GetDollar());
    }

    [Fact]
    public void TheWorldMapsButtonsReachTheirScreensAndBackReturns()
    {
        StartGame(0);
        var fired = Record(ZCEvent.UI_ToMainBaseDefense, ZCEvent.UI_ToQuestScene, ZCEvent.UI_ToTraining, ZCEvent.ToArchievement,
            ZCEvent.ToCouponScene, ZCEvent.ToInviteFriendScene, ZCEvent.TestEvent);
        Assert.False(Shown("TopMenu/btnBack"));
        // Each pair is a world map button and the screen it opens; Massacre is reached through the
        // level button created under P_Massacre.
        foreach (var (button, screen) in new[] { ("btnWeaponShop", "WeaponShop"), ("btnStore", "Store"), ("btnMainBase", "MainBase"), ("P_Massacre/LevelChoose(Clone)", "Massacre") })
        {
            Click("WorldMap/" + button);
            Assert.True(Shown(screen), screen);
            // Exactly one of the five screens is shown: opening a screen hides the world map, and
            // back shows the world map again.
            Assert.Equal(new[] { screen }, new[] { "WorldMap", "WeaponShop", "Store", "MainBase", "Massacre" }.Where(Shown));
            Click("TopMenu/btnBack");
            Assert.True(Shown("WorldMap"));
            Assert.False(Shown(screen));
        }
        // These buttons are invoked without Click, so no time passes and nothing is asserted about
        // their screens. The seven buttons give seven recorded events.
        foreach (string button in new[] { "btnQuest", "btnTraining", "btnArchievement", "btnCoupon", "btnInviteFriend", "btnTest", "btnMainBaseDefense" })
            At("WorldMap/" + button).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(7, fired.Count);
        Assert.False(Shown("WorldMap/btnEvent"));
        Assert.True(Shown("WorldMap"));
        // With mission 0 finished, map 2's level button reads "Mission 2", and index 1 is the only
        // mission to show.
        Assert.Equal("Mission 2", TextAt("WorldMap/P_" + Configurator.Ins.GetMapData(2).mapName + "/LevelChoose(Clone)"));
        Assert.Equal(new List<int> { 1 }, GameUtils.Ins.GetListMissionIdxToShow());
    }

    [Fact]
    public void ANewPlayerPlaysTheTutorialWithoutTheMassacreOrTheDailyDialog()
    {
        var fired = Record(ZCEvent.FirstTimePlay, ZCEvent.OnChooseLevel);
        StartGame();
        Assert.True(TutorialHandler.Ins.IsTutorialAvailable());
        // Only FirstTimePlay has fired on start, with no data; OnChooseLevel has not fired yet.
        Assert.Equal(new[] { "FirstTimePlay " }, fired);
        Assert.Null(At("DialogDailyLogin"));
        // A new player's Massacre holder has no level button.
        Assert.Equal(0, At("WorldMap/P_Massacre").transform.childCount);
        At("WorldMap/P_" + Configurator.Ins.GetMapData(1).mapName + "/LevelChoose(Clone)").GetComponent<Button>().onClick.Invoke();
        // Choosing map 1's level fires OnChooseLevel with the level number 1.
        Assert.Equal("OnChooseLevel 1", fired[1]);
    }

    [Fact]
    public void TheTopMenuShowsGoldDollarsAndRankAndKeepsThemCurrent()
    {
        StartGame(0);
        // 1.2 seconds pass before the top menu's texts are read, and 2.2 seconds pass after gold
        // is added. The labels are checked only after they have had time to refresh.
        Host.Run(1.2f);
        Assert.Equal(Utils.ToCommaSeperate(PlayerSave.Ins.GetGold()), TextAt("TopMenu/txtGold"));
        Assert.Equal(Utils.ToCommaSeperate(PlayerSave.Ins.GetDollar()), TextAt("TopMenu/txtDollar"));
        Assert.Equal("Rank " + PlayerSave.Ins.GetRank(), TextAt("TopMenu/txtRank"));

        PlayerSave.Ins.AddGold(1234);
        Host.Run(2.2f);
        Assert.Equal(Utils.ToCommaSeperate(PlayerSave.Ins.GetGold()), TextAt("TopMenu/txtGold"));

        Click("TopMenu/btnPlusDollar");
        Assert.True(Shown("Store"));
        Click("TopMenu/btnBack");
        // Opens the first-charge dialog directly. Its Go button leads to the Store and sets
        // showedFirstTimeChargePromotion on the Controller.
        DialogMan.Ins.CreateDialogFirstTimeCharge();
        Click("DialogFirstTimeCharge/btnGo");
        Assert.True(Shown("Store"));
        Assert.True(Controller.Ins.showedFirstTimeChargePromotion);
    }

    [Fact]
    public void FreeGoldAsksTheOfferWallAndShowsItsError()
    {
        StartGame(0);
        Click("TopMenu/btnFreeGold");
        // With no offer available, the free gold button ends in an OK dialog showing the offer
        // wall's message, with the waiting screen hidden again.
        Assert.Equal("No offer is available now.", TextAt("DialogOK/Text"));
        Assert.False(Shown("Waiting"));
        Assert.True(DialogMan.Ins.IsPopupActive());
    }

    [Fact]
    public void TheLoadingScreenShowsWhileALevelLoadsThenTapToStart()
    {
        // Registers a one-object scene to load in place of a real level.
        Assets.AddScene("MenuTestLevel", () => new GameObject("Ground"));
        StartGame(0);
        Assert.False(Shown("Loading"));
        // The test shows the loading screen itself. The screen starts with the loading text and
        // without the tap prompt.
        At("Loading").SetActive(true);
        Assert.True(Shown("Loading/TxtLoading"));
        Assert.False(Shown("Loading/TxtTouchAnyWhere"));

        Host.LoadSceneNow("MenuTestLevel");
        // The test fires OnSceneLoaded with the now active scene, and the loading screen then
        // swaps the loading text for the tap prompt.
        EventManager.fire(ZCEvent.OnSceneLoaded.ToString(), SceneManager.GetActiveScene());
        Assert.True(Shown("Loading/TxtTouchAnyWhere"));
        Assert.False(Shown("Loading/TxtLoading"));
        Click("Loading/TapToStart");
        Assert.False(Shown("Loading"));
    }

    [Fact]
    public void MassacreReplaysAFifthOfTheRewardThreeTimesADay()
    {
        // Two finished missions give two Massacre items; the second is mission 2, with map 2's
        // reward.
        StartGame(0, 1);
        Click("WorldMap/P_Massacre/LevelChoose(Clone)");
        Assert.Equal(2, At("Massacre/MissionItems").transform.childCount);
        var reward = Configurator.Ins.GetMapData(2).reward;
        string item = "Massacre/MissionItems/MissionItem(Clone)";
        Transform second = At("Massacre/MissionItems").transform.GetChild(1);
        Assert.Equal("Mission : 2", second.Find("Mission").GetComponent<Text>().text);
        // Replay rewards are a fifth of the mission's, rounded down by integer division and never
        // below 1: a reward of 12 shows 2, and one of 3 shows 1.
        Assert.Equal(Mathf.Max(reward.dollar / 5, 1) + "", second.Find("PriceDollar/Amount").GetComponent<Text>().text);
        Assert.Equal(Mathf.Max(reward.gold / 5, 1) + "", second.Find("PriceGold/Amount").GetComponent<Text>().text);
        Assert.True(At(item + "/btnGo").GetComponent<Button>().interactable);

        // Three replays today use up the day's limit: Go is disabled and three skulls show.
        // GetComponentsInChildren also counts the container's own Transform, hence the minus one.
        PlayerSave.Ins.GetOrCreateMissionRedoData(1).doTime = 3;
        Click("TopMenu/btnBack");
        Click("WorldMap/P_Massacre/LevelChoose(Clone)");
        Assert.False(At(item + "/btnGo").GetComponent<Button>().interactable);
        Assert.Equal(3, At(item + "/YelloSkullContainer").GetComponentsInChildren<Transform>().Length - 1);

        PlayerSave.Ins.LastRedoMissionDay = Today + 1; // last year's, a greater day number
        Click("TopMenu/btnBack");
        Click("WorldMap/P_Massacre/LevelChoose(Clone)");
        // Reopening Massacre with a different stored day resets the replay count to 0 and enables
        // Go again.
        Assert.Equal(0, PlayerSave.Ins.GetOrCreateMissionRedoData(1).doTime);
        Assert.True(At(item + "/btnGo").GetComponent<Button>().interactable);
    }

    [Fact]
    public void TheTeslaSaleRunsForItsTimeWhileTheTeslaIsNotOwned()
    {
        StartGame(0);
        // A returning player without the Tesla has the sale running and its dialog open right
        // after start, and CanPopupTeslaSale is then false.
        Assert.True(Controller.Ins.IsTeslaSaleAvailable());
        Assert.True(Shown("DialogSaleOff"));
        Assert.False(Controller.Ins.CanPopupTeslaSale());
        // Moves the sale's start 3570 seconds back. After a one-second update the button shows the
        // time left as hours and minutes: with a maximum of 7200 seconds, 3630 remain and the text
        // begins "01 : 00".
        PlayerSave.Ins.TimeStartToSaleOffTesla = Utils.GetSecondSineEpoch() - 3570;
        Host.Run(1.1f);
        var left = System.TimeSpan.FromSeconds(Configurator.Ins.GetMaxSaleOffTeslaTimeInSeconds() - 3570);
        Assert.StartsWith(Utils.PaddingZero(left.Hours, 2) + " : " + Utils.PaddingZero(left.Minutes, 2), TextAt("WorldMap/btnSale/SaleTime"));

        // Moving the start back by a whole sale length more puts the elapsed time past the
        // maximum, so the sale ends and its button hides.
        PlayerSave.Ins.TimeStartToSaleOffTesla -= Configurator.Ins.GetMaxSaleOffTeslaTimeInSeconds();
        Host.Run(1.1f);
        Assert.False(Controller.Ins.IsTeslaSaleAvailable());
        Assert.False(Shown("WorldMap/btnSale"));
    }

    [Fact]
    public void TheSaleDialogBuysTheTeslaOnlyWhenPaid()
    {
        StartGame(0);
        var fired = Record(ZCEvent.OnboughtSaleOffTesla);
        Click("DialogSaleOff/btnClose");
        Click("WorldMap/btnSale");
        // Without approval the purchase fails with an OK message and gives no Tesla.
        // ApproveNextPurchase lets the following purchase go through.
        Click("DialogSaleOff/btnBuy");
        Assert.StartsWith("The purchase was not completed.", TextAt("DialogOK/Text"));
        Assert.Null(PlayerSave.Ins.GetPlayerWeapon(ZCWeapon.Tesla));

        IAP.Ins.ApproveNextPurchase();
        Click("DialogSaleOff/btnBuy");
        // The approved purchase gives the Tesla and fires OnboughtSaleOffTesla once. It also ends
        // the sale, closes the dialog and the waiting screen, and counts as the first charge.
        Assert.NotNull(PlayerSave.Ins.GetPlayerWeapon(ZCWeapon.Tesla));
        Assert.Single(fired);
        Assert.False(Shown("WorldMap/btnSale"));
        Assert.False(Shown("DialogSaleOff"));
        Assert.False(Controller.Ins.IsTeslaSaleAvailable());
        Assert.False(Shown("Waiting"));
        Assert.True(PlayerSave.Ins.ChargedFirstTime);
    }

    [Fact]
    public void ExclamationMarksShowForFinishedQuestsAchievementsAndOwnedCoupons()
    {
        string[] marks = { "WorldMap/btnQuest/ExclamationMark", "WorldMap/btnArchievement/ExclamationMark", "WorldMap/btnCoupon/btnCouponExclamationMark" };
        StartGame();
        // DoesNotContain(true) means no mark is shown; DoesNotContain(false) at the end means
        // every mark is shown.
        Assert.DoesNotContain(true, marks.Select(Shown));
        // Three weapon upgrades and a coupon item, saved by the next start, are enough to light
        // the quest, achievement and coupon marks.
        for (int i = 0; i < 3; i++)
            MissionHandler.Ins.UpgradeWeapon();
        PlayerSave.Ins.AddItem(ItemID.CouponMoney20, 1);
        StartGame(0);
        Assert.DoesNotContain(false, marks.Select(Shown));
    }

    [Fact]
    public void TheDesignerToolBoxShowsOnlyWhenTesterCompEnablesIt()
    {
        StartGame(0);
        Assert.False(Shown("WorldMap/DesignerToolBox"));
        TesterComp.Ins.showDesignerToolBox = true;
        // The flag is reset in finally, so a failing start does not leave the tool box on for
        // later tests.
        try
        {
            StartGame();
        }
        finally
        {
            TesterComp.Ins.showDesignerToolBox = false;
        }
        var fired = Record(ZCEvent.OnChooseLevel);
        int gold = PlayerSave.Ins.GetGold();
        // Add money gives 10000 gold; reset data then clears the finished missions.
        Click("WorldMap/DesignerToolBox/btnAddMoney");
        Assert.Equal(gold + 10000, PlayerSave.Ins.GetGold());
        Click("WorldMap/DesignerToolBox/btnShowDebug");
        Assert.True(Shown("Debug"));
        Click("WorldMap/DesignerToolBox/btnResetData");
        Assert.Empty(PlayerSave.Ins.GetListFinishedMissionIdx());
        // The level number is typed into the text, and Play fires OnChooseLevel with it, 2 here.
        At("WorldMap/DesignerToolBox/LevelNum").GetComponent<Text>().text = "2";
        At("WorldMap/DesignerToolBox/btnPlay").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(new[] { "OnChooseLevel 2" }, fired);
    }
}
