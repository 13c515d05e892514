/*
 * Runs the in-game store's four tabs: boosts, items, cash packs and gold packs. Each tab's toggle
 * listener shows its panel and rebuilds it from Configurator lists and PlayerSave, matching config
 * entries to panel children by index. Boosts and items are priced in gold and go through a confirm
 * dialog; its "yes" events, registered in Start and removed in OnDestroy, take the gold and update
 * PlayerSave. Cash and gold packs go through IAP, and this scene installs its own IAP callbacks
 * just before each purchase. A pack click sets aboutToBuyProductID, which BuyProduct then reads,
 * and a successful pack purchase uses up the shared CouponScene.couponInUse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Constants;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class StoreScene : MonoBehaviour
{
    /// <summary>
    /// Panel roots for the tabs; boostTop and boostContent both belong to the boost tab and are
    /// shown and hidden together.
    /// </summary>
    public Transform boostTop, boostContent, item, cash, gold;

    /// <summary>
    /// Each child holds a StoreBoost; child i shows the i-th entry of the configured boost list.
    /// </summary>
    public Transform boostContainer;
    /// <summary>
    /// Children 0 to 5 show the player's owned boosts in the same order as LIST_BOOST.
    /// </summary>
    public Transform playerBoostContainer;

    public Toggle tabBoost, tabItem, tabCash, tabGold;


    /// <summary>
    /// Store ID of the pack picked by the most recent pack button click; BuyProduct reads it.
    /// </summary>
    private string aboutToBuyProductID;

    /// <summary>
    /// Turns the index given to OnClickBoostBuy into a boost; its order matches the children of
    /// playerBoostContainer.
    /// </summary>
    private List<BoostItem> LIST_BOOST = new List<BoostItem>
    {
        BoostItem.InfiniteBullet, BoostItem.NoReload, BoostItem.X2Dollar, BoostItem.X2Exp, BoostItem.Damage,
        BoostItem.FireRate
    };

    private void Start()
    {
        // Built here directly because the toggle listeners below run only when a toggle's value
        // changes, not for its starting state.
        InitBoosts();
        tabBoost.onValueChanged.AddListener(bSelected =>
        {
            if (bSelected)
            {
                boostTop.gameObject.SetActive(true);
                boostContent.gameObject.SetActive(true);
                // Each time the tab is selected, the panel is rebuilt from the current PlayerSave
                // data.
                InitBoosts();
            }
            else
            {
                boostTop.gameObject.SetActive(false);
                boostContent.gameObject.SetActive(false);
            }
        });
        tabItem.onValueChanged.AddListener(bSelected =>
        {
            if (bSelected)
            {
                item.gameObject.SetActive(true);
                InitItems();
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        });

        tabCash.onValueChanged.AddListener(bSelected =>
        {
            if (bSelected)
            {
                cash.gameObject.SetActive(true);
                InitCash();
            }
            else
            {
                cash.gameObject.SetActive(false);
            }
        });
        tabGold.onValueChanged.AddListener(bSelected =>
        {
            if (bSelected)
            {
                gold.gameObject.SetActive(true);
                InitGold();
            }
            else
            {
                gold.gameObject.SetActive(false);
            }
        });

        // The confirm dialogs report "yes" through these events; OnDestroy removes both handlers
        // so they do not outlive this object.
        EventManager.registerIfNotRegister(ZCEvent.UI_Click_Yes_BuyBoost.ToString(), OnClickYesToBuyBoost);

        EventManager.registerIfNotRegister(ZCEvent.UI_Click_Yes_BuyItem.ToString(), OnClickYesToBuyItem);
    }

    private void OverrideIAPCallBack()
    {
        // The waiting indicator is always hidden. A user cancel or a duplicate transaction ends
        // silently, and any other reason shows the charge error dialog.
        IAP.Ins.setOnPurchasedFailed(reason =>
        {
            DialogMan.Ins.ShowWaiting(false);
            if (reason == PurchaseFailureReason.UserCancelled ||
                reason == PurchaseFailureReason.DuplicateTransaction) return;
            GameUtils.Ins.ShowDialogChargeError(string.Empty);
        });

        IAP.Ins.setOnPurchasedSuccess(product =>
        {
            DialogMan.Ins.ShowWaiting(false);
            var realProduct = product;

            var idProduct = realProduct.definition.id;
            var cfg = Configurator.Ins.GetProductCfg(idProduct);
            // Only products whose store ID contains "cash" or "gold" grant currency; any other
            // product only refreshes the top menu and is tracked.
            if (cfg.storeAbstractID.Contains("cash") || cfg.storeAbstractID.Contains("gold"))
            {
                // A coupon in use raises the multiplier. For example, if its bonus were 0.2 and
                // the configured amount 5000, dollarXCoupon becomes 1.2 and the grant is 6000. The
                // coupon is used only once: one copy is removed and the reference is cleared.
                var dollarXCoupon = 1f;
                if (CouponScene.couponInUse != null)
                {
                    dollarXCoupon += GameUtils.Ins.GetCouponBonusAmount(CouponScene.couponInUse.itemID);
                    PlayerSave.Ins.AddItem(CouponScene.couponInUse.itemID, -1);
                    CouponScene.couponInUse = null;
                }

                // The cast to int drops any fraction: 1.15 × 999 = 1148.85 grants 1148.
                var amount = (int) (dollarXCoupon * cfg.amount.GetSecureValue<long>());
                if (cfg.storeAbstractID.Contains("cash")) PlayerSave.Ins.AddDollar(amount);
                else PlayerSave.Ins.AddGold(amount);

                MissionHandler.Ins.OnCompleteIAPPurchase();
                Controller.Ins.SchedulePlayerSave();
            }

            TopMenu.Ins.UpdateView();
            // Tracking runs after every successful purchase, whether or not it granted currency.
            TapjoyHandler.Ins.TrackPurchaseGoogle(IAP.Ins.ContructSKUForAndroid(realProduct, "inapp"));
        });
    }

    /// <summary>
    /// Fills each card in GoldContainer from the gold inapp config list, then wires its button. The
    /// list needs at least as many entries as the container has children, because card i reads
    /// entry i.
    /// </summary>
    private void InitGold()
    {
        var container = Utils.FindDeepChild(gold, "GoldContainer");

        var listInappCfg = Configurator.Ins.GetListInappGold();
        for (var i = 0; i < container.childCount; i++)
        {
            var cfg = listInappCfg[i];
            Utils.FindDeepChild(container.GetChild(i), "Amount").GetComponent<CText>().SetText($"{Utils.ToCommaSeperate(cfg.amount.GetUnsecureValue<long>())}");
            // Icons stop at gold_5: card 0 uses gold_1, card 3 uses gold_4, and card 4 and later
            // all use gold_5.
            var iconOrder = Math.Min(i + 1, 5);
            Utils.FindDeepChild(container.GetChild(i), "Icon").GetComponent<Image>().sprite =
                ResourceLoader.Ins.Load<Sprite>($"UI/GaldaNor/gold_{iconOrder}");

            Utils.FindDeepChild(container.GetChild(i), "Price").GetComponent<CText>().SetText($"${cfg.dollar}");

            var labelBonusText = Utils.FindDeepChild(container.GetChild(i), "Bonus").GetComponent<CText>();
            if (cfg.bonus > 0)
            {
                labelBonusText.gameObject.SetActive(true);
                labelBonusText.SetText($"{cfg.bonus}%");
            }
            else
            {
                // For a pack with no bonus, the label's parent is hidden, not just the label.
                labelBonusText.transform.parent.gameObject.SetActive(false);
            }
        }

        for (var i = 0; i < container.childCount; i++)
        {
            var child = container.GetChild(i);
            var btn = child.GetComponent<Button>();
            // Each child is renamed to its index so the click handler can tell which pack was
            // tapped by parsing the name.
            child.name = $"{i}";
            // Card i shows listInappCfg[i] but buys listProducts[i], so both lists are read by the
            // same position.
            var listProducts = Configurator.Ins.GetListProductInapp("gold");
            // Clearing listeners first keeps repeated tab selections from stacking several
            // purchase handlers on one button.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                aboutToBuyProductID = listProducts[int.Parse(child.name)].storeAbstractID;

                // InitIAPBeforeAction is given BuyProduct. The waiting indicator is shown only
                // when it returns true, and either IAP callback hides it again.
                if (GameUtils.Ins.InitIAPBeforeAction(BuyProduct)) DialogMan.Ins.ShowWaiting(true);
            });
        }
    }

    /// <summary>
    /// Selects a tab by name one frame later. Turning the toggle on fires its listener, which shows
    /// and fills that panel. A name that matches no tab does nothing.
    /// </summary>
    internal void ToStore(string storeName)
    {
        Invoker.invokeLaterFrame(() =>
        {
            if (storeName == "gold") tabGold.isOn = true;
            else if (storeName == "cash") tabCash.isOn = true;
            else if (storeName == "boost") tabBoost.isOn = true;
            else if (storeName == "item") tabItem.isOn = true;
        });
    }

    /// <summary>
    /// Works like InitGold, but uses CashContainer, the cash config list and the "cash" product
    /// list.
    /// </summary>
    private void InitCash()
    {
        var container = Utils.FindDeepChild(cash, "CashContainer");

        var listInappCfg = Configurator.Ins.GetListInappCash();
        for (var i = 0; i < container.childCount; i++)
        {
            var cfg = listInappCfg[i];
            Utils.FindDeepChild(container.GetChild(i), "Amount").GetComponent<CText>()
                .SetText($"{Utils.ToCommaSeperate(cfg.amount.GetUnsecureValue<long>())}");
            Utils.FindDeepChild(container.GetChild(i), "Price").GetComponent<CText>().SetText($"${cfg.dollar}");

            // Card 0 loads tien-1 from UI/GaldaNor. Cards 1 to 4 load tien-2 to tien-5 from
            // UI/GiaoDienNap. Card 5 and later load tien-6.
            var iconOrder = Math.Min(i + 1, 6);
            if (iconOrder == 1)
                Utils.FindDeepChild(container.GetChild(i), "Icon").GetComponent<Image>().sprite =
                    ResourceLoader.Ins.Load<Sprite>($"UI/GaldaNor/tien-{iconOrder}");
            else
                Utils.FindDeepChild(container.GetChild(i), "Icon").GetComponent<Image>().sprite =
                    ResourceLoader.Ins.Load<Sprite>($"UI/GiaoDienNap/tien-{iconOrder}");

            var labelBonusText = Utils.FindDeepChild(container.GetChild(i), "Bonus").GetComponent<CText>();
            if (cfg.bonus > 0)
            {
                labelBonusText.gameObject.SetActive(true);
                labelBonusText.SetText($"+{cfg.bonus}%");
            }
            else
            {
                labelBonusText.transform.parent.gameObject.SetActive(false);
            }
        }

        for (var i = 0; i < container.childCount; i++)
        {
            var child = container.GetChild(i);
            var btn = child.GetComponent<Button>();
            child.name = $"{i}";
            var listProducts = Configurator.Ins.GetListProductInapp("cash");
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                aboutToBuyProductID = listProducts[int.Parse(child.name)].storeAbstractID;

                // Unlike the gold buttons, these do not show the waiting indicator here.
                GameUtils.Ins.InitIAPBeforeAction(BuyProduct);
            });
        }
    }

    /// <summary>
    /// Installs this scene's success and failure callbacks, then buys the pack chosen by the last
    /// click.
    /// </summary>
    private void BuyProduct()
    {
        OverrideIAPCallBack();
        IAP.Ins.BuyProduct(aboutToBuyProductID);
    }

    /// <summary>
    /// Returns true when the three money coupon items add up to more than zero; a missing item
    /// counts as zero.
    /// </summary>
    private bool IsCouponMoneyAvailable()
    {
        var amount = 0;
        var item10 = PlayerSave.Ins.GetPlayerItem(ItemID.CouponMoney10);
        if (item10 != null) amount += item10.amount;
        var item20 = PlayerSave.Ins.GetPlayerItem(ItemID.CouponMoney20);
        if (item20 != null) amount += item20.amount;
        var item30 = PlayerSave.Ins.GetPlayerItem(ItemID.CouponMoney30);
        if (item30 != null) amount += item30.amount;
        return amount > 0;
    }

    private void ShowDialogChooseCoupon()
    {
    }

    /// <summary>
    /// Shows the owned grenade and medkit counts, then fills one card per configured item;
    /// ItemContainer needs at least as many children as the list. Clicking a card opens the confirm
    /// dialog with that ItemInfo.
    /// </summary>
    private void InitItems()
    {
        Utils.FindDeepChild(item, "GrenadeAmount").GetComponent<CText>()
            .SetText($"x {PlayerSave.Ins.GetPlayerItem(ItemID.Grenade).amount}");
        Utils.FindDeepChild(item, "MedKitAmount").GetComponent<CText>().SetText($"x {PlayerSave.Ins.GetPlayerItem(ItemID.Medkit).amount}");

        var items = Configurator.Ins.GetItemList();
        var container = Utils.FindDeepChild(item, "ItemContainer");
        for (var i = 0; i < items.Count; i++)
        {
            var info = items[i];

            SetItemSelling(container.GetChild(i), info.name, info.amount, info.priceGold, info.bonus,
                info, itemInfo =>
                {
                    var dlg = DialogMan.Ins.CreateDialogConfirmBuy();
                    dlg.SetInfo(itemInfo as ItemInfo);
                });
        }
    }

    /// <summary>
    /// Fills one card's icon, amount, gold price and bonus. A click passes actionPar back unchanged
    /// to actionWhenClick. A card without a Button is only filled in and gets no click handler.
    /// </summary>
    private void SetItemSelling(Transform trans, Item itemName, int amount, int price, int bonus, object actionPar,
        Action<object> actionWhenClick)
    {
        var icon = Mapping.GetItemSpriteName(itemName);
        var sprite = ResourceLoader.Ins.Load<Sprite>("UI/GaldaNor/" + icon, true);
        Utils.FindDeepChild(trans, "Icon").GetComponent<Image>().sprite = sprite;
        Utils.FindDeepChild(trans, "Amount").GetComponent<CText>().SetText($"x {amount}");
        Utils.FindDeepChild(trans, "Price").GetComponent<CText>().SetText(price.ToString(), true);
        if (bonus > 0)
            Utils.FindDeepChild(trans, "Bonus").GetComponent<CText>().SetText($"+{bonus}%", true);
        else
            Utils.FindDeepChild(trans, "Bonus").parent.gameObject.SetActive(false);

        var btn = trans.GetComponent<Button>();
        if (btn == null) return;
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => { actionWhenClick(actionPar); });
    }

    /// <summary>
    /// Refreshes the owned-boost row first, then gives each store card the boost name at the same
    /// index in the configured list.
    /// </summary>
    private void InitBoosts()
    {
        InitPlayerOwnBoosts();


        var list = Configurator.Ins.GetListBoostItemInfo();

        for (var i = 0; i < boostContainer.childCount; i++)
        {
            var storeBoost = boostContainer.GetChild(i).GetComponent<StoreBoost>();
            storeBoost.SetBoost(list[i].name);
        }
    }

    private void OnBuyBoostSuccess()
    {
        InitPlayerOwnBoosts();
        TopMenu.Ins.UpdateView(); 
    }

    /// <summary>
    /// Children 0 to 3 are one-time boosts: if owned, the infinity icon replaces the count; if not,
    /// a red "x 0" is shown.
    /// </summary>
    private void InitPlayerOwnBoosts()
    {
        if (PlayerSave.Ins.IsInfiniteBullet())
        {
            Utils.FindDeepChild(playerBoostContainer.GetChild(0), "Amount").gameObject.SetActive(false);
            Utils.FindDeepChild(playerBoostContainer.GetChild(0), "IconInf").gameObject.SetActive(true);
        }
        else
        {
            Utils.FindDeepChild(playerBoostContainer.GetChild(0), "IconInf").gameObject.SetActive(false);
            var txt = Utils.FindDeepChild(playerBoostContainer.GetChild(0), "Amount").GetComponent<CText>();
            txt.gameObject.SetActive(true);
            txt.SetText("x 0");
            txt.GetComponent<Text>().color = Color.red;
        }

        if (PlayerSave.Ins.IsNoReload())
        {
            Utils.FindDeepChild(playerBoostContainer.GetChild(1), "Amount").gameObject.SetActive(false);
            Utils.FindDeepChild(playerBoostContainer.GetChild(1), "IconInf").gameObject.SetActive(true);
        }
        else
        {
            Utils.FindDeepChild(playerBoostContainer.GetChild(1), "IconInf").gameObject.SetActive(false);
            var txt = Utils.FindDeepChild(playerBoostContainer.GetChild(1), "Amount").GetComponent<CText>();
            txt.gameObject.SetActive(true);
            txt.SetText("x 0");
            txt.GetComponent<Text>().color = Color.red;
        }

        if (PlayerSave.Ins.IsX2Dollar())
        {
            Utils.FindDeepChild(playerBoostContainer.GetChild(2), "Amount").gameObject.SetActive(false);
            Utils.FindDeepChild(playerBoostContainer.GetChild(2), "IconInf").gameObject.SetActive(true);
        }
        else
        {
            Utils.FindDeepChild(playerBoostContainer.GetChild(2), "IconInf").gameObject.SetActive(false);
            var txt = Utils.FindDeepChild(playerBoostContainer.GetChild(2), "Amount").GetComponent<CText>();
            txt.gameObject.SetActive(true);
            txt.SetText("x 0");
            txt.GetComponent<Text>().color = Color.red;
        }

        if (PlayerSave.Ins.IsX2Exp())
        {
            Utils.FindDeepChild(playerBoostContainer.GetChild(3), "Amount").gameObject.SetActive(false);
            Utils.FindDeepChild(playerBoostContainer.GetChild(3), "IconInf").gameObject.SetActive(true);
        }
        else
        {
            Utils.FindDeepChild(playerBoostContainer.GetChild(3), "IconInf").gameObject.SetActive(false);
            var txt = Utils.FindDeepChild(playerBoostContainer.GetChild(3), "Amount").GetComponent<CText>();
            txt.gameObject.SetActive(true);
            txt.SetText("x 0");
            txt.GetComponent<Text>().color = Color.red;
        }

        // Damage and fire rate are stock counts, so the stored amount is shown as it is.
        var txtDamage = Utils.FindDeepChild(playerBoostContainer.GetChild(4), "Amount").GetComponent<CText>();
        txtDamage.SetText($"x {PlayerSave.Ins.GetPlayerItem(ItemID.BoostDamage).amount}");
        var txtFireRate = Utils.FindDeepChild(playerBoostContainer.GetChild(5), "Amount").GetComponent<CText>();
        txtFireRate.SetText($"x {PlayerSave.Ins.GetPlayerItem(ItemID.BoostFireRate).amount}");
    }

    private void OnDestroy()
    {
        EventManager.removeListener(ZCEvent.UI_Click_Yes_BuyBoost.ToString(), OnClickYesToBuyBoost);
        EventManager.removeListener(ZCEvent.UI_Click_Yes_BuyItem.ToString(), OnClickYesToBuyItem);
    }

    /// <summary>
    /// Takes the item's gold price, then adds its amount to the stored grenade or medkit count.
    /// Only these two names change an item count. The result is saved, the item panel is rebuilt
    /// and the top menu is refreshed.
    /// </summary>
    private void OnClickYesToBuyItem(object data)
    {
        var itemInfo = data as ItemInfo;

        PlayerSave.Ins.SubGold(itemInfo.priceGold);

        if (itemInfo.name == Item.Grenade)
        {
            PlayerSave.Ins.GetPlayerItem(ItemID.Grenade).amount += itemInfo.amount;
        }
        else if (itemInfo.name == Item.Medkit)
        {
            PlayerSave.Ins.GetPlayerItem(ItemID.Medkit).amount += itemInfo.amount;
        }

        PlayerSave.Ins.Save();

        InitItems();

        TopMenu.Ins.UpdateView();
    }

    /// <summary>
    /// Damage and fire-rate boosts add to a stock count. A one-time boost that is already owned
    /// shows a dialog and returns before any gold is taken. Otherwise the gold is taken, the data
    /// saved and the owned row refreshed.
    /// </summary>
    private void OnClickYesToBuyBoost(object data)
    {
        var boostItemInfo = data as BoostItemInfo;

        if (boostItemInfo.name == BoostItem.Damage)
        {
            PlayerSave.Ins.GetPlayerItem(ItemID.BoostDamage).amount += boostItemInfo.amount;
        }
        else if (boostItemInfo.name == BoostItem.FireRate)
        {
            PlayerSave.Ins.GetPlayerItem(ItemID.BoostFireRate).amount += boostItemInfo.amount;
        }
        else if (boostItemInfo.name == BoostItem.InfiniteBullet)
        {
            if (PlayerSave.Ins.IsInfiniteBullet())
            {
                DialogMan.Ins.CreateOKDialog().SetText("You already own this item");
                return;
            }

            PlayerSave.Ins.SetInfiniteBullet(true);
        }
        else if (boostItemInfo.name == BoostItem.NoReload)
        {
            if (PlayerSave.Ins.IsNoReload())
            {
                DialogMan.Ins.CreateOKDialog().SetText("You already own this item");
                return;
            }

            PlayerSave.Ins.SetNoReload(true);
        }
        else if (boostItemInfo.name == BoostItem.X2Dollar)
        {
            if (PlayerSave.Ins.IsX2Dollar())
            {
                DialogMan.Ins.CreateOKDialog().SetText("You already own this item");
                return;
            }

            PlayerSave.Ins.SetX2Dollar(true);
        }
        else if (boostItemInfo.name == BoostItem.X2Exp)
        {
            if (PlayerSave.Ins.IsX2Exp())
            {
                DialogMan.Ins.CreateOKDialog().SetText("You already own this item");
                return;
            }

            PlayerSave.Ins.SetX2Exp(true);
        }

        PlayerSave.Ins.SubGold(boostItemInfo.goldPrice);
        PlayerSave.Ins.Save();
        OnBuyBoostSuccess();
    }

    /// <summary>
    /// index runs from 0 to 5 and follows the order of LIST_BOOST.
    /// </summary>
    public void OnClickBoostBuy(int index)
    {
        var dlg = DialogMan.Ins.CreateDialogConfirmBuy();
        dlg.SetInfo(LIST_BOOST[index]);
    }

    /// <summary>
    /// Clearing the coupon when the store is disabled means a coupon picked for this visit is not
    /// applied to a later pack purchase.
    /// </summary>
    private void OnDisable()
    {
        CouponScene.couponInUse = null;
    }
}
