using System;

/// <summary>
/// The M4A1 VIP, on the prefab M4A1VIP_WithHand: a rifle with a grenade launcher.
/// </summary>
public class GunM4A1VIP : BaseGun
{
    public float GetAbilityCoolDownTime()
    {
        throw new NotImplementedException();
    }

    public bool FireGrenade()
    {
        throw new NotImplementedException();
    }
}
