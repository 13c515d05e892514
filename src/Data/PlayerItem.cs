using System;

/// <summary>
/// An item the player owns and how many.
/// </summary>
[Serializable]
public class PlayerItem
{
    public Constants.ItemID itemID;
    public int amount;
}
