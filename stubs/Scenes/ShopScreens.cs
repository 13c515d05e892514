// Stand-in for the Unity editor's Menu scene, its shop screens: the weapon shop, the store and the base upgrades.
using UnityEngine;
using UnityEngine.UI;

public static class ShopScreens
{
    public static void Build()
    {
        BuildWeaponShop().SetActive(false);
        BuildStore().SetActive(false);
        BuildMainBase().SetActive(false);
    }

    static GameObject BuildWeaponShop()
    {
        var shop = Node.Add<WeaponShopScene>(null, "WeaponShop");
        Transform t = shop.transform;
        Node.Add<Light>(t, "Directional light");
        shop.scanningLight = Node.Add(t, "ScanningLight").transform;
        shop.viewingWeaponContainer = Node.Add(t, "ViewingWeapon").transform;
        Transform tech = Node.Add(t, "GunTech").transform;
        foreach (string stat in new[] { "Damage", "Accuracy", "FireRate", "Recoil", "ReloadTime" })
            Node.Add<Slider>(tech, stat);
        foreach (string name in new[] { "GunName", "StarNum", "GunDesc", "GunAmmo" })
            MenuScene.Label(t, name);
        MenuScene.Label(MenuScene.Btn(t, "btnBuyAmmo", "Ammo").transform, "CText");
        MenuScene.Btn(t, "btnPreview", "Preview");
        foreach (string name in new[] { "btnEquip", "btnUpgrade" })
        {
            GameObject button = MenuScene.Btn(t, name, "").gameObject;
            button.AddComponent<CText>();
            button.AddComponent<BtnEquip>();
        }
        Node.Add<Dragable>(t, "GunRotationInput");
        Node.Add(t, "BottomGunContent");
        return shop.gameObject;
    }

    static GameObject BuildStore()
    {
        var store = Node.Add<StoreScene>(null, "Store");
        Transform t = store.transform;
        var tabs = Node.Add<ToggleGroup>(t, "Tabs");
        store.tabBoost = Tab(tabs, "tabBoost", "Boosts");
        store.tabItem = Tab(tabs, "tabItem", "Items");
        store.tabCash = Tab(tabs, "tabCash", "Dollars");
        store.tabGold = Tab(tabs, "tabGold", "Gold");
        store.tabBoost.isOn = true;

        store.boostTop = Node.Add(t, "BoostTop").transform;
        store.playerBoostContainer = Node.Add(store.boostTop, "PlayerBoosts").transform;
        store.boostContent = Node.Add(t, "BoostContent").transform;
        store.boostContainer = Node.Add(store.boostContent, "Boosts").transform;
        for (int i = 0; i < 6; i++)
        {
            Transform owned = Node.Add(store.playerBoostContainer, "Boost" + i).transform;
            MenuScene.Label(owned, "Amount");
            if (i < 4)
                Node.Text(owned, "IconInf", "Unlimited");
            Button buy = Node.Button(store.boostContainer, "Boost" + i);
            buy.gameObject.AddComponent<StoreBoost>();
            MenuScene.Label(buy.transform, "Name");
            MenuScene.Label(buy.transform, "Price");
            int index = i;
            buy.onClick.AddListener(() => store.OnClickBoostBuy(index));
        }

        store.item = Panel(t, "Items", "ItemContainer", 2);
        MenuScene.Label(store.item, "GrenadeAmount");
        MenuScene.Label(store.item, "MedKitAmount");
        store.cash = Panel(t, "Cash", "CashContainer", 6);
        store.gold = Panel(t, "Gold", "GoldContainer", 5);
        return store.gameObject;
    }

    static Toggle Tab(ToggleGroup tabs, string name, string caption)
    {
        Toggle tab = Node.Add<Toggle>(tabs.transform, name);
        tab.gameObject.AddComponent<Text>().text = caption;
        tab.group = tabs;
        return tab;
    }

    // A hidden tab panel with its container of products: each a button with an icon, amount, price and a bonus box.
    static Transform Panel(Transform parent, string name, string container, int count)
    {
        Transform panel = Node.Add(parent, name).transform;
        Transform products = Node.Add(panel, container).transform;
        for (int i = 0; i < count; i++)
        {
            Transform product = Node.Button(products, "Product").transform;
            Node.Add<Image>(product, "Icon");
            MenuScene.Label(product, "Amount");
            MenuScene.Label(product, "Price");
            MenuScene.Label(Node.Add(product, "BonusBox").transform, "Bonus");
        }
        panel.gameObject.SetActive(false);
        return panel;
    }

    static GameObject BuildMainBase()
    {
        var mainBase = Node.Add<MainBaseScene>(null, "MainBase");
        Transform t = mainBase.transform;
        Node.Add(Node.Add(t, "HorizontalBar").transform, "Content");
        Node.Add(Node.Add(t, "VerticalBar").transform, "Content");

        Transform top = Node.Add(t, "TopLayer").transform;
        foreach (string name in new[] { "btnBlue", "btnRed" })
        {
            Transform button = Node.Button(top, name).transform;
            Node.Text(button, "Equip", "Equip");
            Node.Text(button, "Equiped", "Equipped");
            Node.Text(button, "Max", "Max");
            MenuScene.Label(Node.Text(button, "Upgrade", "Upgrade $").transform, "UpgradePrice");
            MenuScene.Label(Node.Text(button, "BuyNow", "Unlock, gold").transform, "Price");
        }
        foreach (string name in new[] { "Name", "StarNum", "Desc" })
            MenuScene.Label(top, name);
        Node.Add(top, "Star");
        Node.Add(top, "PropContainer");
        top.gameObject.SetActive(false);
        mainBase.mainBaseTopLayer = top;

        mainBase.models = Node.Add(t, "Models").transform;
        Slot(mainBase.models, "Wall", new Vector3(0, 0, 10));
        Slot(mainBase.models, "Turrel1", new Vector3(6, 0, 8));
        mainBase.camTarget = Node.Add(t, "CamTarget").transform;
        mainBase.flyingCam = Node.Add<Camera>(t, "FlyingCam");
        mainBase.flyingCam.transform.position = new Vector3(0, 10, -10);
        mainBase.flyingCam.gameObject.AddComponent<CameraJingleHintJoin>().target = mainBase.camTarget;
        return mainBase.gameObject;
    }

    // A slot of the base: where its upgrade stands, with the camera's place and look point to show it.
    static void Slot(Transform models, string name, Vector3 position)
    {
        Transform slot = Node.Add(models, name).transform;
        slot.localPosition = position;
        Node.Add(slot, "CamPos").transform.localPosition = new Vector3(0, 3, -6);
        Node.Add(slot, "CamLook").transform.localPosition = new Vector3(0, 1, 0);
    }
}
