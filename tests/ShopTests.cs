/*
 * Drives the weapon shop, the store and the main base screen as a returning player who opens them
 * from the world map. Open saves a finished first mission and today's login, reloads the Menu and
 * clicks a world map button, so later changes meant for the screen are made on PlayerSave.Ins
 * directly. Click refuses hidden or disabled buttons and switches tabs by turning a Toggle on. A
 * purchase refused for lack of money therefore shows in the handler's dialog and an unchanged
 * save, not in a disabled button. The assertions trace the balances, which start at 1000 dollars
 * and 50 gold, through each price.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Constants;

public class ShopTests : GameTest
{
    public ShopTests()
    {
        // Loading the Menu once gives the test a PlayerSave.Ins to edit before Open reloads it.
        Host.LoadSceneNow("Menu");
        Host.Reset();
    }

    // A returning player starts the game and clicks the world map's button of a screen.
    static void Open(string button)
    {
        // Finished mission 0 makes a returning player, and today's login keeps the daily dialog
        // away; both are saved before the reload reads them.
        PlayerSave.Ins.GetListFinishedMissionIdx().Add(0);
        PlayerSave.Ins.LastLoginDay = Utils.GetCurrentDayOfYear();
        PlayerSave.Ins.Save();
        Host.Reset();
        Host.LoadSceneNow("Menu");
        Host.Run(0.2f);
        Click("WorldMap/" + button);
    }

    static GameObject At(string path) { return Host.FindPath(path); }
    /// <summary>
    /// An object that is missing or under an inactive parent counts as not shown.
    /// </summary>
    static bool Shown(string path) { return At(path) != null && At(path).activeInHierarchy; }
    static string TextAt(string path) { return At(path).GetComponent<Text>().text; }
    /// <summary>
    /// The i-th child under the path, in hierarchy order; gun cards, store products and base items
    /// are picked this way.
    /// </summary>
    static Transform Child(string path, int i) { return At(path).transform.GetChild(i); }
    static PlayerSave Save { get { return PlayerSave.Ins; } }

    static void Click(string path) { Click(At(path)); }

    // Clicks as a player can: a shown, clickable button, or a tab.
    static void Click(Component c) { Click(c.gameObject); }

    /// <summary>
    /// Fails when the object is missing or hidden. A Toggle is switched on as a tab would be;
    /// anything else must be an interactable Button. Then 0.1 seconds pass for the screen to
    /// update.
    /// </summary>
    static void Click(GameObject go)
    {
        Assert.True(go != null && go.activeInHierarchy, "not shown");
        Toggle tab = go.GetComponent<Toggle>();
        if (tab != null)
            tab.isOn = true;
        else
        {
            Assert.True(go.GetComponent<Button>().interactable, go.name + " cannot be clicked");
            go.GetComponent<Button>().onClick.Invoke();
        }
        Host.Run(0.1f);
    }

    /// <summary>
    /// Progress of the player's quest with that id; an id not in the list throws.
    /// </summary>
    static int Quest(string id) { return MissionHandler.Ins.GetPlayerQuest().Find(q => q.id == id).progress; }

    /// <summary>
    /// Signed turn from one angle to another, in [-180, 180). From 10 to 340 gives ((330 % 360 +
    /// 540) % 360) - 180 = -30, and from 340 to 10 gives 30.
    /// </summary>
    static float Turned(float from, float to) { return ((to - from) % 360 + 540) % 360 - 180; }

    /// <summary>
    /// Clicks the i-th gun card along the shop's bottom bar.
    /// </summary>
    static void Card(int i) { Click(Child("WeaponShop/BottomGunContent", i)); }

    [Fact]
    public void TheShopBuysAGunWithDollarsUpgradesItToTheMaximumAndBuysAmmo()
    {
        Open("btnWeaponShop");
        // One card per configured gun; the first, the Glock, is selected on open.
        Assert.Equal(Configurator.Ins.GetListGunConfig().Count, At("WeaponShop/BottomGunContent").transform.childCount);
        Assert.Equal("Glock", TextAt("WeaponShop/GunName"));
        Assert.True(Child("WeaponShop/BottomGunContent", 0).Find("Selected").gameObject.activeSelf);
        Card(1);
        // Card 1 is the gun the player starts with, already equipped; selecting it clears card 0's
        // selection.
        Assert.Equal("Equipped", TextAt("WeaponShop/btnEquip"));
        Assert.False(Child("WeaponShop/BottomGunContent", 0).Find("Selected").gameObject.activeSelf);

        Card(0);
        GunConfigurator glock = Configurator.Ins.GetWeaponConfig(ZCWeapon.Glock);
        // The unowned Glock costs 500 dollars and cannot be upgraded yet.
        Assert.Equal("Buy 500 $", TextAt("WeaponShop/btnEquip"));
        Assert.False(Shown("WeaponShop/btnUpgrade"));
        Assert.True(Child("WeaponShop/BottomGunContent", 0).Find("Lock").gameObject.activeSelf);
        // The damage bar shows the Glock's base damage over the highest fully upgraded damage of
        // any gun, to two decimals.
        Assert.Equal(glock.baseProp.dmg / Configurator.Ins.GetListGunConfig().Max(g => g.GetMaxUpgrade().dmg), At("WeaponShop/GunTech/Damage").GetComponent<Slider>().value, 2);
        Click("WeaponShop/btnEquip");
        // 1000 - 500 leaves 500. The new gun starts at star 0 and shows 12/12 ammo.
        Assert.Equal(500, Save.GetDollar());
        Assert.Equal(0, Save.GetPlayerWeapon(ZCWeapon.Glock).currentStarIdx);
        Assert.False(Child("WeaponShop/BottomGunContent", 0).Find("Lock").gameObject.activeSelf);
        Assert.Equal("Equip", TextAt("WeaponShop/btnEquip"));
        Assert.Equal("12/12", TextAt("WeaponShop/GunAmmo"));

        Assert.Equal("50", TextAt("WeaponShop/btnBuyAmmo/CText"));
        Click("WeaponShop/btnBuyAmmo");
        // 50 dollars raise the second ammo number from 12 to 48, leaving 450.
        Assert.Equal("12/48", TextAt("WeaponShop/GunAmmo"));
        Assert.Equal(450, Save.GetDollar());

        Assert.Equal("Upgrade 250 $", TextAt("WeaponShop/btnUpgrade"));
        Click("WeaponShop/btnUpgrade");
        // The first upgrade costs 250, leaving 200, and shows one star.
        Assert.Equal(200, Save.GetDollar());
        Assert.Equal("x 1", TextAt("WeaponShop/StarNum"));
        Save.AddDollar(5000);
        Click("WeaponShop/btnUpgrade");
        Click("WeaponShop/btnUpgrade");
        // Two more upgrades reach star index 3, the maximum: the button reads Max and is disabled.
        // The UpgradeWeapon quest has counted all three upgrades.
        Assert.Equal(3, Save.GetPlayerWeapon(ZCWeapon.Glock).currentStarIdx);
        Assert.Equal("Max", TextAt("WeaponShop/btnUpgrade"));
        Assert.False(At("WeaponShop/btnUpgrade").GetComponent<Button>().interactable);
        Assert.Equal(3, Quest("UpgradeWeapon"));
    }

    [Fact]
    public void AGunAboveTheRankIsBoughtWithGoldAndEquippedInPlaceOfAnEquippedOne()
    {
        Open("btnWeaponShop");
        Card(2);
        // Card 2 needs rank 5, so Equip is disabled, but it can be bought at once for 120 gold: 50
        // + 100 - 120 = 30.
        Assert.Equal("Rank 5", TextAt("WeaponShop/btnEquip"));
        Assert.False(At("WeaponShop/btnEquip").GetComponent<Button>().interactable);
        Assert.Equal("Buy now 120 gold", TextAt("WeaponShop/btnUpgrade"));
        Save.AddGold(100);
        Click("WeaponShop/btnUpgrade");
        Assert.Equal(30, Save.GetGold());

        Click("WeaponShop/btnEquip");
        // Equip asks for a slot: slot 1 holds the M4A1 and slot 2 is empty. Choosing slot 2 closes
        // the dialog and equips card 2.
        Assert.Equal("M4A1", TextAt("DialogEquipWeapon/btnGun1"));
        Assert.Equal("Empty", TextAt("DialogEquipWeapon/btnGun2"));
        Click("DialogEquipWeapon/btnGun2");
        Assert.Null(At("DialogEquipWeapon"));
        Assert.Equal("Equipped", TextAt("WeaponShop/btnEquip"));
        Assert.True(Child("WeaponShop/BottomGunContent", 2).Find("Selected").gameObject.activeSelf);
        Assert.True(Child("WeaponShop/BottomGunContent", 2).Find("Equipped").gameObject.activeSelf);

        Card(0);
        // The first Equip buys the Glock; the second opens the slot dialog, where slot 2 now holds
        // the M4A1VIP.
        Click("WeaponShop/btnEquip");
        Click("WeaponShop/btnEquip");
        Assert.Equal(Mapping.GetGunName(ZCWeapon.M4A1VIP), TextAt("DialogEquipWeapon/btnGun2"));
        Click("DialogEquipWeapon/btnGun1");
        // Putting the Glock in slot 1 unequips the M4A1, leaving the Glock and the M4A1VIP
        // equipped.
        Assert.Equal(new[] { ZCWeapon.Glock, ZCWeapon.M4A1VIP }, Save.GetListGuns().Where(g => g.equipped).Select(g => g.weapon));
        Assert.False(Child("WeaponShop/BottomGunContent", 1).Find("Equipped").gameObject.activeSelf);
    }

    [Fact]
    public void TheShopPreviewsAGunTurnsItsModelByDragAndLightsTheTeslasGlow()
    {
        Open("btnWeaponShop");
        Transform view = At("WeaponShop/ViewingWeapon").transform;
        Card(8);
        // The Tesla's card, 8, dims the shop light to 0.35 and shows a single model, with its glow
        // set to the configured maximum.
        Assert.Equal(0.35f, At("WeaponShop/Directional light").GetComponent<Light>().intensity);
        Host.Run(0.1f);
        Assert.Single(view.Cast<Transform>());
        Material glow = view.GetComponentInChildren<TeslaInShop>().materialTesla;
        Assert.Equal(Configurator.Ins.GetMaxGlowValue(), glow.GetFloat("_GlowStrength"));

        Click("WeaponShop/btnPreview");
        Assert.Equal("Tesla", TextAt("DialogPreviewGun/Text"));
        Assert.NotNull(At("DialogPreviewGun/Tesla(Clone)/Model"));
        Click("DialogPreviewGun/btnClose");

        float angle = view.localEulerAngles.y;
        // A drag of 30 pixels to the right turns the model by -30 degrees. It holds for 0.5
        // seconds and has turned further after another second.
        At("WeaponShop/GunRotationInput").GetComponent<Dragable>().OnDrag(new PointerEventData { delta = new Vector2(30, 0) });
        Assert.Equal(-30, Turned(angle, view.localEulerAngles.y), 1);
        Host.Run(0.5f);
        Assert.Equal(-30, Turned(angle, view.localEulerAngles.y), 1);
        Host.Run(1f);
        Assert.NotEqual(-30, Turned(angle, view.localEulerAngles.y), 1);

        Card(9);
        // Card 9 restores the light, shows no ammo text and has neither a preview nor an ammo
        // button.
        Assert.Equal(1f, At("WeaponShop/Directional light").GetComponent<Light>().intensity);
        Assert.Equal("", TextAt("WeaponShop/GunAmmo"));
        Assert.False(Shown("WeaponShop/btnPreview") || Shown("WeaponShop/btnBuyAmmo"));
    }

    [Fact]
    public void TheShopRefusesEachPurchaseWhenTheMoneyIsShort()
    {
        Open("btnWeaponShop");
        // With 60 dollars and 50 gold, each purchase below is refused. Click asserts the buttons
        // are clickable, so the refusal comes from their handlers.
        Save.dollar = 60;
        Card(1);
        Click("WeaponShop/btnUpgrade");
        Click("WeaponShop/btnBuyAmmo");
        Card(2);
        Click("WeaponShop/btnUpgrade");
        Card(0);
        Click("WeaponShop/btnEquip");
        // Only the starting M4A1 is owned, at star 0 with the configured maximum of bullets, and
        // both balances are unchanged.
        Assert.Equal(new[] { ZCWeapon.M4A1 }, Save.GetListGuns().Select(g => g.weapon));
        Assert.Equal(0, Save.GetPlayerWeapon(ZCWeapon.M4A1).currentStarIdx);
        Assert.Equal(Configurator.Ins.GetWeaponConfig(ZCWeapon.M4A1).maxBullet, Save.GetPlayerWeapon(ZCWeapon.M4A1).currentBullet);
        Assert.Equal(60, Save.GetDollar());
        Assert.Equal(50, Save.GetGold());
    }

    [Fact]
    public void TheStoreSellsBoostsAndItemsForGoldThroughTheConfirmDialog()
    {
        Open("btnStore");
        Assert.True(Shown("Store/Gold"));
        // The store opens on the gold tab; the boost tab hides it and shows the boost bar and
        // list.
        Assert.False(Shown("Store/BoostTop") || Shown("Store/BoostContent"));
        Click("Store/Tabs/tabBoost");
        Assert.False(Shown("Store/Gold"));
        Assert.True(Shown("Store/BoostTop") && Shown("Store/BoostContent"));
        Assert.Equal("80", TextAt("Store/BoostContent/Boosts/Boost2/Price"));
        Assert.Equal("x 0", TextAt("Store/BoostTop/PlayerBoosts/Boost2/Amount"));
        Save.AddGold(200);
        Click("Store/BoostContent/Boosts/Boost2");
        Click("DialogConfirmBuy/btnYes");
        Assert.True(Save.IsX2Dollar());
        // Boost 2 costs 80 gold: 50 + 200 - 80 = 170. It turns on x2 dollars, and its count
        // becomes an infinity icon.
        Assert.Equal(170, Save.GetGold());
        Assert.True(Shown("Store/BoostTop/PlayerBoosts/Boost2/IconInf"));
        Assert.False(Shown("Store/BoostTop/PlayerBoosts/Boost2/Amount"));

        Click("Store/BoostContent/Boosts/Boost2");
        Click("DialogConfirmBuy/btnYes");
        // A second buy of the owned boost is refused with no charge.
        Assert.Equal("You already own this item", TextAt("DialogOK/Text"));
        Assert.Equal(170, Save.GetGold());
        Click("DialogOK/btnOK");

        Click("Store/BoostContent/Boosts/Boost4");
        Click("DialogConfirmBuy/btnYes");
        Assert.Equal("x 5", TextAt("Store/BoostTop/PlayerBoosts/Boost4/Amount"));
        // Boost 4 gives five uses for 20 gold, leaving 150.
        Assert.Equal(150, Save.GetGold());

        Click("Store/Tabs/tabItem");
        Assert.True(Shown("Store/Items"));
        Assert.False(Shown("Store/BoostTop") || Shown("Store/BoostContent"));
        Assert.Equal("x 3", TextAt("Store/Items/GrenadeAmount"));
        Click(Child("Store/Items/ItemContainer", 0));
        // Item 0 is three grenades for 10 gold, taking the count from 3 to 6 and the gold to 140.
        Assert.Equal("Buy Grenade x3 for 10 gold?", TextAt("DialogConfirmBuy/Text"));
        Click("DialogConfirmBuy/btnYes");
        Assert.Equal("x 6", TextAt("Store/Items/GrenadeAmount"));
        Assert.Equal(140, Save.GetGold());
    }

    [Fact]
    public void TheStoreChargesProductsThroughTheBillingWithTheCouponsBonus()
    {
        Open("btnStore");
        Click("TopMenu/btnPlusDollar");
        Assert.True(Shown("Store/Cash"));
        Assert.False(Shown("Store/BoostTop"));
        // Product 0 gives 1,000 dollars for $0.99 with no bonus; product 1 shows a 10% bonus.
        Assert.Equal("1,000", TextAt("Store/Cash/CashContainer/0/Amount"));
        Assert.Equal("$0.99", TextAt("Store/Cash/CashContainer/0/Price"));
        Assert.False(Shown("Store/Cash/CashContainer/0/BonusBox"));
        Assert.Equal("+10%", TextAt("Store/Cash/CashContainer/1/BonusBox/Bonus"));

        int dollar = Save.GetDollar();
        Click("Store/Cash/CashContainer/0");
        // An unapproved purchase fails with an OK message and adds nothing.
        Assert.StartsWith("The purchase was not completed.", TextAt("DialogOK/Text"));
        Assert.Equal(dollar, Save.GetDollar());
        Click("DialogOK/btnOK");

        Save.AddItem(ItemID.CouponMoney20, 1);
        CouponScene.couponInUse = new CouponInUse { itemID = ItemID.CouponMoney20 };
        IAP.Ins.ApproveNextPurchase();
        Click("Store/Cash/CashContainer/0");
        // The 20% coupon in use adds 200 to the 1,000 and is used up. couponInUse is cleared, and
        // the IAPPurchase quest counts one purchase.
        Assert.Equal(dollar + 1200, Save.GetDollar());
        Assert.Equal(0, Save.GetPlayerItem(ItemID.CouponMoney20).amount);
        Assert.Null(CouponScene.couponInUse);
        Assert.Equal(1, Quest("IAPPurchase"));

        Click("Store/Tabs/tabGold");
        Assert.False(Shown("Store/Cash"));
        int gold = Save.GetGold();
        IAP.Ins.ApproveNextPurchase();
        Click("Store/Gold/GoldContainer/1");
        // Gold product 1 adds 550 gold, and the waiting screen is gone afterwards.
        Assert.Equal(gold + 550, Save.GetGold());
        Assert.False(Shown("Waiting"));
    }

    [Fact]
    public void TheStoreRefusesBoostsAndItemsWhenTheGoldIsShort()
    {
        Open("btnStore");
        Click("Store/Tabs/tabBoost");
        Click("Store/BoostContent/Boosts/Boost0");
        Click("DialogConfirmBuy/btnYes");
        // Boost 0 is refused at 50 gold.
        Assert.Equal("You do not have enough gold.", TextAt("DialogOK/Text"));
        Click("DialogOK/btnOK");
        Click("Store/Tabs/tabItem");
        Save.gold = 5;
        // At 5 gold item 1 is refused: no infinite bullets, the medkits stay at 3 and the gold at
        // 5.
        Click(Child("Store/Items/ItemContainer", 1));
        Click("DialogConfirmBuy/btnYes");
        Assert.False(Save.IsInfiniteBullet());
        Assert.Equal(3, Save.GetPlayerItem(ItemID.Medkit).amount);
        Assert.Equal(5, Save.GetGold());
    }

    /// <summary>
    /// Null when the player does not own that upgrade.
    /// </summary>
    static PlayerOutPostUpgrade Upgrade(OutPostUpgradeID id) { return Save.ListPlayerOutPostUpgrade.Find(u => u.upgradeID == id); }
    static Transform Item(int i) { return Child("MainBase/VerticalBar/Content", i); }

    /// <summary>
    /// Presses a button of the base screen's top layer, then Yes in the confirmation dialog.
    /// </summary>
    static void Confirm(string button)
    {
        Click("MainBase/TopLayer/" + button);
        Click("DialogYesNo/btnYes");
    }

    [Fact]
    public void TheBaseScreenUnlocksAnUpgradeRaisesItToMaxAndEquipsAnother()
    {
        Open("btnMainBase");
        // Two categories; the owned Turrel1 model stands in its slot. Category 1 lists two items,
        // the first equipped and the second not owned.
        Assert.Equal(2, At("MainBase/HorizontalBar/Content").transform.childCount);
        Assert.NotNull(At("MainBase/Models/Turrel1/Turrel1(Clone)"));
        Click(Child("MainBase/HorizontalBar/Content", 1));
        Assert.Equal(2, At("MainBase/VerticalBar/Content").transform.childCount);
        Assert.True(Item(0).Find("RuyBang/Equip").gameObject.activeSelf);
        Assert.False(Item(1).Find("RuyBang").gameObject.activeSelf);
        Assert.True(Shown("MainBase/TopLayer/btnBlue/Equiped"));
        // Upgrading the equipped item costs 300 dollars.
        Assert.Equal("300", TextAt("MainBase/TopLayer/btnRed/Upgrade/UpgradePrice"));
        Assert.Equal(2, At("MainBase/TopLayer/PropContainer").transform.childCount);
        Host.Run(1);
        Transform slot = At("MainBase/Models/Turrel1").transform;
        // After a second, the camera target sits at the slot's CamLook point. The flying camera
        // keeps the slot's CamPos-to-CamLook distance; both checks hold to two decimals.
        Assert.Equal(0, Vector3.Distance(slot.Find("CamLook").position, At("MainBase/CamTarget").transform.position), 2);
        Assert.Equal(Vector3.Distance(slot.Find("CamPos").position, slot.Find("CamLook").position),
            Vector3.Distance(At("MainBase/FlyingCam").transform.position, At("MainBase/CamTarget").transform.position), 2);

        Click(Item(1));
        Assert.False(Shown("MainBase/TopLayer/btnBlue"));
        // An unowned item offers only a 60-gold unlock. It previews its model in the Wireframe
        // material, except for the muzzle flash.
        Assert.Equal("60", TextAt("MainBase/TopLayer/btnRed/BuyNow/Price"));
        Assert.Equal("Wireframe", At("MainBase/Models/Turrel1/Turrel2(Clone)/Model").GetComponent<MeshRenderer>().material.name);
        Assert.NotEqual("Wireframe", At("MainBase/Models/Turrel1/Turrel2(Clone)/MuzzleFlash").GetComponent<MeshRenderer>().material.name);
        Save.AddGold(100);
        Confirm("btnRed");
        // 50 + 100 - 60 = 90. The unlocked Turrel2 is activated in place of Turrel1 and is no
        // longer drawn in wireframe.
        Assert.Equal(90, Save.GetGold());
        Assert.True(Upgrade(OutPostUpgradeID.Turrel2).activated);
        Assert.False(Upgrade(OutPostUpgradeID.Turrel1).activated);
        Assert.True(Item(1).Find("RuyBang/Equip").gameObject.activeSelf);
        Assert.NotEqual("Wireframe", At("MainBase/Models/Turrel1/Turrel2(Clone)/Model").GetComponent<MeshRenderer>().material.name);

        Save.AddDollar(5000);
        // Turrel2's upgrades cost 800, then 1500: 1000 + 5000 - 2300 = 3700, at star index 2,
        // shown as Max.
        Assert.Equal("800", TextAt("MainBase/TopLayer/btnRed/Upgrade/UpgradePrice"));
        Confirm("btnRed");
        Assert.Equal("1500", TextAt("MainBase/TopLayer/btnRed/Upgrade/UpgradePrice"));
        Confirm("btnRed");
        Assert.Equal(2, Upgrade(OutPostUpgradeID.Turrel2).startIdx);
        Assert.True(Shown("MainBase/TopLayer/btnRed/Max"));
        Assert.Equal(3700, Save.GetDollar());

        Click(Item(0));
        // The blue button equips Turrel1 again without confirmation and deactivates Turrel2.
        Click("MainBase/TopLayer/btnBlue");
        Assert.True(Upgrade(OutPostUpgradeID.Turrel1).activated);
        Assert.False(Upgrade(OutPostUpgradeID.Turrel2).activated);
        Assert.True(Shown("MainBase/TopLayer/btnBlue/Equiped"));
    }

    [Fact]
    public void AnOwnedUpgradeThatIsNotEquippedShowsAndRaisesItsOwnLevel()
    {
        Open("btnMainBase");
        Click(Child("MainBase/HorizontalBar/Content", 0));
        Click(Item(1));
        Confirm("btnRed");
        Save.AddDollar(5000);
        Confirm("btnRed");
        // Going back to the unequipped Wall1 shows its own star count and price, not those of the
        // equipped Wall2.
        Click(Item(0));
        Assert.Equal("x 0", TextAt("MainBase/TopLayer/StarNum"));
        Assert.Equal("300", TextAt("MainBase/TopLayer/btnRed/Upgrade/UpgradePrice"));
        Confirm("btnRed");
        // Upgrading Wall1 raises only its own level. It stays unequipped, so Equip is offered.
        Assert.Equal(1, Upgrade(OutPostUpgradeID.Wall1).startIdx);
        Assert.Equal(1, Upgrade(OutPostUpgradeID.Wall2).startIdx);
        Assert.Equal("x 1", TextAt("MainBase/TopLayer/StarNum"));
        Assert.True(Shown("MainBase/TopLayer/btnBlue/Equip"));
        Assert.Equal(4900, Save.GetDollar());
    }

    [Fact]
    public void TheBaseScreenRefusesUnlocksAndUpgradesWhenTheMoneyIsShort()
    {
        Open("btnMainBase");
        Click(Child("MainBase/HorizontalBar/Content", 1));
        Click(Item(1));
        // Unlocking Turrel2 for 60 gold with only 50 is refused.
        Confirm("btnRed");
        Assert.Equal("You do not have enough gold.", TextAt("DialogOK/Text"));
        Click("DialogOK/btnOK");
        Click(Item(0));
        Save.dollar = 100;
        // With 100 dollars, the 300-dollar upgrade of Turrel1 is refused too, and the save is left
        // as it was.
        Confirm("btnRed");
        Assert.Equal("You do not have enough dollars.", TextAt("DialogOK/Text"));
        Assert.Null(Upgrade(OutPostUpgradeID.Turrel2));
        Assert.Equal(0, Upgrade(OutPostUpgradeID.Turrel1).startIdx);
        Assert.Equal(50, Save.GetGold());
        Assert.Equal(100, Save.GetDollar());
    }
}
