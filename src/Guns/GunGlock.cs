/// <summary>
/// The Glock, on the prefab Glock_WithHand.
/// </summary>
public class GunGlock : BaseGun
{
    public override Constants.ZCWeapon GetWeaponName()
    {
        return Constants.ZCWeapon.Glock;
    }
}
