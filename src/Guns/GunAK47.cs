/// <summary>
/// The AK47, on the prefab AK47_WithHand.
/// </summary>
public class GunAK47 : BaseGun
{
    public override Constants.ZCWeapon GetWeaponName()
    {
        return Constants.ZCWeapon.AK47;
    }
}
