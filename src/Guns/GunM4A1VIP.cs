/// <summary>
/// The M4A1 VIP, on the prefab M4A1VIP_WithHand: a rifle with a grenade launcher.
/// </summary>
public class GunM4A1VIP : BaseGun
{
    private GrenadeLauncher grenadeLauncher;

    void Awake()
    {
        BaseAwake();
        grenadeLauncher = GetComponentInChildren<GrenadeLauncher>();
        grenadeLauncher.Init(Configurator.Ins.GetM4A1VIPLaunchCoolDownTime());
    }

    public override Constants.ZCWeapon GetWeaponName()
    {
        return Constants.ZCWeapon.M4A1VIP;
    }

    public float GetAbilityCoolDownTime()
    {
        return grenadeLauncher.GetCoolDownTime();
    }

    public bool FireGrenade()
    {
        return grenadeLauncher.Fire();
    }
}
