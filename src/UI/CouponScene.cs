using UnityEngine;

/// <summary>
/// The coupon screen; holds the coupon chosen for the next purchase.
/// </summary>
public class CouponScene : MonoBehaviour
{
    public static CouponInUse couponInUse;
}
