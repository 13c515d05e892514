/// <summary>
/// The KSG, on the prefab KSG_WithHand.
/// </summary>
public class GunKSG : BaseGun
{
    public override Constants.ZCWeapon GetWeaponName()
    {
        return Constants.ZCWeapon.KSG;
    }
}
