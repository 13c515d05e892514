using System;

/// <summary>
/// A boost sold in the store: which boost, its price in gold and how many a purchase gives.
/// </summary>
[Serializable]
public class BoostItemInfo
{
    public Constants.BoostItem name;
    public int goldPrice;
    public int amount;
}
