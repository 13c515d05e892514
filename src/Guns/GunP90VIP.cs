/// <summary>
/// The P90 VIP, on the prefab P90VIP_WithHand.
/// </summary>
public class GunP90VIP : BaseGun
{
    public override Constants.ZCWeapon GetWeaponName()
    {
        return Constants.ZCWeapon.P90VIP;
    }
}
