/// <summary>
/// The P90, on the prefab P90_WithHand.
/// </summary>
public class GunP90 : BaseGun
{
    public override Constants.ZCWeapon GetWeaponName()
    {
        return Constants.ZCWeapon.P90;
    }
}
