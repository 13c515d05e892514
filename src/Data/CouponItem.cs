using System;

/// <summary>
/// A coupon the player owns and how many.
/// </summary>
[Serializable]
public class CouponItem
{
    public int amount;
}
