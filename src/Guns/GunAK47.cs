/// <summary>
/// The AK47, on the prefab AK47_WithHand.
/// </summary>
public class GunAK47 : BaseGun
{
}
