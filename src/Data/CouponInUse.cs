/// <summary>
/// The coupon chosen to use with the next purchase.
/// </summary>
public class CouponInUse
{
    public Constants.ItemID itemID;
}
