using System;
using System.Collections.Generic;

/// <summary>
/// Game-wide helpers: hit info from a shot, money and IAP dialogs, quests, achievements and coupons.
/// </summary>
public class GameUtils
{
    private static GameUtils ins;
    public static GameUtils Ins { get { if (ins == null) ins = new GameUtils(); return ins; } }

    public static HitInfo CreateHitInfoFrom(GunProperties gunProp)
    {
        throw new NotImplementedException();
    }

    public void HandleTapjoyCallBack(TapjoyError error)
    {
        throw new NotImplementedException();
    }

    public void ShowDialogInsufficientMoney(bool isDollar = true)
    {
        throw new NotImplementedException();
    }

    public List<int> GetListMissionIdxToShow()
    {
        throw new NotImplementedException();
    }

    public bool IsQuestFinishedButNotClaimed(Quest quest)
    {
        throw new NotImplementedException();
    }

    public bool IsArchievementCompleteAndNotClaimed(ArchievementCfg cfg)
    {
        throw new NotImplementedException();
    }

    public List<CouponItem> GetListPlayerCouponItems()
    {
        throw new NotImplementedException();
    }

    public void ShowDialogChargeError(string message)
    {
        throw new NotImplementedException();
    }

    public float GetCouponBonusAmount(Constants.ItemID couponItemID)
    {
        throw new NotImplementedException();
    }

    public bool InitIAPBeforeAction(Action action)
    {
        throw new NotImplementedException();
    }
}
