using System;
using static Constants;

/// <summary>
/// Asks to confirm buying an item or a boost with gold; Yes passes it on to the store when the gold is there.
/// </summary>
public class DialogConfirmBuy : Dialog
{
    private Action onYes;

    void Awake()
    {
        OnClick("btnYes", () =>
        {
            onYes();
            Close();
        });
        OnClick("btnNo", Close);
    }

    void Ask(string name, int amount, int gold, ZCEvent evt, object info)
    {
        Show("Text", $"Buy {name} x{amount} for {gold} gold?");
        onYes = () =>
        {
            if (PlayerSave.Ins.AffordableGold(gold))
                EventManager.fire(evt.ToString(), info);
            else
                GameUtils.Ins.ShowDialogInsufficientMoney(false);
        };
    }

    public void SetInfo(ItemInfo item)
    {
        Ask(item.itemName, item.amount, item.priceGold, ZCEvent.UI_Click_Yes_BuyItem, item);
    }

    public void SetInfo(BoostItem boost)
    {
        BoostItemInfo info = Configurator.Ins.GetListBoostItemInfo().Find(b => b.name == boost);
        Ask(Utils.InsertSpaceBeettweenUpperOrNumber(boost.ToString()), info.amount, info.goldPrice, ZCEvent.UI_Click_Yes_BuyBoost, info);
    }
}
