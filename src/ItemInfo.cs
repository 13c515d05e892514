/*
 * Holds one shop item's kind, amount, gold price and bonus. The constructor fills the display name
 * only for Grenade and Medkit, and any other kind leaves itemName null.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemInfo
{
    public Constants.Item name;
    public int amount;
    public int priceGold;
    public int bonus;
    public String itemName;

    public ItemInfo( Constants.Item itemName, int amount, int priceGold, int bonus)
    {
        this.name = itemName;
        this.amount  = amount;
        this.priceGold = priceGold;
        this.bonus = bonus;

        if( itemName == Constants.Item.Grenade)
        {
            this.itemName = "Grenade";
        }
        else if (itemName == Constants.Item.Medkit)
        {
            this.itemName = "Medkit";
        }
    }
}
