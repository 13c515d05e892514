/// <summary>
/// The M4A1, on the prefab M4A1_WithHand.
/// </summary>
public class GunM4A1 : BaseGun
{
    public override Constants.ZCWeapon GetWeaponName()
    {
        return Constants.ZCWeapon.M4A1;
    }
}
