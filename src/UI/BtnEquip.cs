/*
 * Shows the shop button's state: each Set method writes the caption and whether the button can be
 * clicked, while SetAction replaces the click handler separately. Lock, Equipped and Max are shown
 * but cannot be clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The weapon shop's buy / equip / upgrade button: its caption tells the state, a click runs the action.
/// </summary>
public class BtnEquip : MonoBehaviour
{
    public void SetAction(Action action)
    {
        Button button = GetComponent<Button>();
        // The old listeners are cleared so repeated calls replace the handler instead of stacking;
        // a null action leaves none.
        button.onClick.RemoveAllListeners();
        if (action != null)
            button.onClick.AddListener(() => action());
    }

    void Show(string caption, bool clickable)
    {
        GetComponent<CText>().SetText(caption);
        GetComponent<Button>().interactable = clickable;
    }

    public void SetLock(int rankRequire) { Show("Rank " + rankRequire, false); }
    public void SetBuyNow(int gold) { Show("Buy now " + gold + " gold", true); }
    public void SetBuy(int dollar) { Show("Buy " + dollar + " $", true); }
    public void SetEquipped() { Show("Equipped", false); }
    public void SetEquip() { Show("Equip", true); }
    public void SetMax() { Show("Max", false); }
    public void SetUpgrade(int dollar) { Show("Upgrade " + dollar + " $", true); }
}
