using System;
using System.Collections.Generic;
using static Constants;

/// <summary>
/// Game-wide helpers: hit info from a shot, money and IAP dialogs, quests, achievements and coupons.
/// </summary>
public partial class GameUtils
{
    private static GameUtils ins;
    public static GameUtils Ins { get { if (ins == null) ins = new GameUtils(); return ins; } }

    static readonly ItemID[] coupons = { ItemID.CouponMoney10, ItemID.CouponMoney20, ItemID.CouponMoney30 };

    /// <summary>The offer wall's answer: an error shows in an OK dialog.</summary>
    public void HandleTapjoyCallBack(TapjoyError error)
    {
        if (error != null)
            DialogMan.Ins.CreateOKDialog().SetText(error.message);
    }

    public void ShowDialogInsufficientMoney(bool isDollar = true)
    {
        DialogMan.Ins.CreateOKDialog().SetText("You do not have enough {0}.", isDollar ? "dollars" : "gold");
    }

    /// <summary>The missions the world map shows: the first one not finished yet, while the config has one.</summary>
    public List<int> GetListMissionIdxToShow()
    {
        var finished = PlayerSave.Ins.GetListFinishedMissionIdx();
        int idx = 0;
        while (finished.Contains(idx))
            idx++;
        return Configurator.Ins.GetMapData(idx + 1) != null ? new List<int> { idx } : new List<int>();
    }

    public bool IsQuestFinishedButNotClaimed(Quest quest)
    {
        return quest.progress >= quest.target && !quest.claimed;
    }

    /// <summary>Done once enough missions are finished; no achievement screen claims rewards here.</summary>
    public bool IsArchievementCompleteAndNotClaimed(ArchievementCfg cfg)
    {
        return PlayerSave.Ins.GetListFinishedMissionIdx().Count >= cfg.missions;
    }

    /// <summary>The coupons in the player's items (read only: no item is added).</summary>
    public List<CouponItem> GetListPlayerCouponItems()
    {
        var list = new List<CouponItem>();
        foreach (PlayerItem item in PlayerSave.Ins.items)
            if (Array.IndexOf(coupons, item.itemID) >= 0)
                list.Add(new CouponItem { amount = item.amount });
        return list;
    }

    public void ShowDialogChargeError(string message)
    {
        DialogMan.Ins.CreateOKDialog().SetText("The purchase was not completed. {0}", message);
    }

    /// <summary>The share a coupon adds to a purchase's amount.</summary>
    public float GetCouponBonusAmount(ItemID couponItemID)
    {
        return couponItemID switch { ItemID.CouponMoney10 => 0.1f, ItemID.CouponMoney20 => 0.2f, ItemID.CouponMoney30 => 0.3f, _ => 0 };
    }

    /// <summary>Billing is ready at once here; the action runs on the next frame, as a store answers later.</summary>
    public bool InitIAPBeforeAction(Action action)
    {
        Invoker.invokeLaterFrame(action);
        return true;
    }
}
