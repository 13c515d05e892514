// Stand-in for the Unity editor's Menu scene: the Controller, the top menu, the world map, the massacre replays,
// the loading screen, the debug overlay, and the shop, store and base screens (built in ShopScreens).
using UnityEngine;
using UnityEngine.UI;

public static class MenuScene
{
    static readonly string[] MapNames = { "City", "Farm", "Factory" };

    public static void Build()
    {
        var controller = new GameObject("Controller");
        controller.AddComponent<Controller>();

        var top = Node.Add<TopMenu>(null, "TopMenu");
        top.txtDollar = Label(top.transform, "txtDollar");
        top.txtGold = Label(top.transform, "txtGold");
        top.txtRank = Label(top.transform, "txtRank");
        top.btnBack = Btn(top.transform, "btnBack", "Back");
        top.btnBack.gameObject.SetActive(false);
        top.btnSetting = Btn(top.transform, "btnSetting", "Settings");
        top.btnFreeGold = Btn(top.transform, "btnFreeGold", "Free gold");
        top.btnRank = Btn(top.transform, "btnRank", null);
        top.btnPlusDollar = Btn(top.transform, "btnPlusDollar", "+");
        top.btnPlusGold = Btn(top.transform, "btnPlusGold", "+");

        // Before the world map, whose Start tells the loading screen of a first play.
        var loading = Node.Add<LoadingHandler>(null, "Loading");
        Object.DontDestroyOnLoad(loading);
        Btn(loading.transform, "TapToStart", null);
        Node.Add(loading.transform, "HandGesture");
        Node.Add(loading.transform, "ZombieSquad");
        Node.Text(loading.transform, "TxtTouchAnyWhere", "Touch anywhere to start");
        Node.Text(loading.transform, "TxtLoading", "Loading...");

        BuildWorldMap();

        ShopScreens.Build();

        var massacre = Node.Add<ZombieMassacreScene>(null, "Massacre");
        Node.Text(massacre.transform, "Title", "Zombie massacre: replay a finished mission");
        massacre.missionItemContainer = Node.Add(massacre.transform, "MissionItems").transform;
        massacre.gameObject.SetActive(false);

        var debug = Node.Add<ZDebug>(null, "Debug");
        debug.btnClose = Btn(debug.transform, "btnClose", "Close");
        debug.text = Node.Text(debug.transform, "Text", "Debug");
    }

    static void BuildWorldMap()
    {
        Transform map = Node.Add<WorldMapScene>(null, "WorldMap").transform;
        Btn(map, "btnWeaponShop", "Weapon shop");
        Btn(map, "btnStore", "Store");
        Btn(map, "btnMainBase", "Base upgrades");
        Btn(map, "btnMainBaseDefense", "Base defence");
        Node.Text(Btn(map, "btnQuest", "Quests").transform, "ExclamationMark", "!");
        Label(Btn(map, "btnTraining", "Training").transform, "TrainingCount");
        Node.Text(Btn(map, "btnArchievement", "Achievements").transform, "ExclamationMark", "!");
        Node.Text(Btn(map, "btnCoupon", "Coupons").transform, "btnCouponExclamationMark", "!");
        Btn(map, "btnInviteFriend", "Invite friends");
        Btn(map, "btnEvent", "Event");
        Btn(map, "btnTest", "Test");
        Btn(map, "btnDailyLogin", "Daily bonus");
        Btn(map, "btnQuickPlay", "Quick play");
        Transform sale = Btn(map, "btnSale", "Tesla sale").transform;
        Node.Add(sale, "SaleFx");
        Label(sale, "SaleTime");
        Transform tools = Node.Add(map, "DesignerToolBox").transform;
        Btn(tools, "btnPlay", "Play level");
        Node.Text(tools, "LevelNum");
        Btn(tools, "btnResetData", "Reset data");
        Btn(tools, "btnAddMoney", "Add money");
        Btn(tools, "btnShowDebug", "Show debug");
        foreach (string name in MapNames)
            Node.Add(map, "P_" + name);
        Node.Add(map, "P_Massacre");
    }

    /// <summary>A button with its caption on it (no caption: none).</summary>
    public static Button Btn(Transform parent, string name, string caption)
    {
        Button button = Node.Button(parent, name);
        if (caption != null)
            button.gameObject.AddComponent<Text>().text = caption;
        return button;
    }

    /// <summary>A CText over its Text.</summary>
    public static CText Label(Transform parent, string name, string text = "")
    {
        return Node.Text(parent, name, text).gameObject.AddComponent<CText>();
    }
}
