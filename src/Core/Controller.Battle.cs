using System;
using UnityEngine;

/// <summary>
/// The Controller's battle part: the player of the level, its guns' bullets and properties, the
/// HUD's item and ammo buttons, the player getting hit, zombie blood and the slow motion of a head-shot kill.
/// </summary>
public partial class Controller
{
    private const float slowMoScale = 0.1f;
    private const float slowMoTime = 0.75f;
    private const int throwGrenadeDelay = 2;

    private Player player;

    // Static handlers acting on Ins: registering them again (a new Controller) adds nothing.
    void OnEnable()
    {
        EventManager.registerIfNotRegister(Constants.ZCEvent.ThrowGrenade.ToString(), OnThrowGrenade);
        EventManager.registerIfNotRegister(Constants.ZCEvent.UseMedKit.ToString(), OnUseMedKit);
        EventManager.registerIfNotRegister(Constants.ZCEvent.BuyAmmo.ToString(), OnBuyAmmo);
        EventManager.registerIfNotRegister(Constants.ZCEvent.PlayerGetHit.ToString(), OnPlayerGetHit);
    }

    /// <summary>
    /// The Player of the loaded level (null outside a level).
    /// </summary>
    public Player GetPlayer()
    {
        if (player == null)
            player = FindObjectOfType<Player>();
        return player;
    }

    public GunTechnicalProperties CreatePlayerGunProperties(GunConfigurator gunCfg)
    {
        return gunCfg.GetWeaponProperties(PlayerSave.Ins.GetPlayerWeapon(gunCfg.weaponName).currentStarIdx);
    }

    public int GetUsingGunAvailableBullets()
    {
        return PlayerSave.Ins.GetPlayerWeapon(GetPlayer().GetUsingWeapon().GetWeaponName()).currentBullet;
    }

    /// <summary>
    /// Takes up to the missing bullets from the gun's reserve and returns how many it gave; the
    /// infinite-bullet boost gives them all and takes none.
    /// </summary>
    public int ReloadPlayerGun(Constants.ZCWeapon weapon, int missingBullets)
    {
        if (Boosts.Ins.isInfinitedBullet)
        {
            return missingBullets;
        }
        GunSave gun = PlayerSave.Ins.GetPlayerWeapon(weapon);
        int granted = Mathf.Min(missingBullets, gun.currentBullet);
        gun.currentBullet -= granted;
        SchedulePlayerSave();
        return granted;
    }

    public RectTransform getCanvasRect()
    {
        return IngameHUD.Ins.transform as RectTransform;
    }

    public void DrawZombieHitBlood(Vector3 point)
    {
        UnityEngine.Object res = ResourceLoader.Ins.Load<UnityEngine.Object>("Fx/ZombieBlood", true);
        GameObject blood = Pool.getGameObject(res);
        blood.transform.position = point;
        Invoker.invoke(go => Pool.putBackInPool(res, go as GameObject), 1, blood);
    }

    /// <summary>
    /// A kill by a shot in the head slows the game down, unless it is slowed already.
    /// </summary>
    public bool CanPerformSlowMo(BaseZombie zombie, HitInfo hitInfo)
    {
        return Time.timeScale == 1 && IngameHUD.Ins != null && hitInfo.rayCastInfo.collider != null
            && zombie.GetHitLimp(hitInfo.rayCastInfo.collider) == Constants.HitLimp.Head;
    }

    /// <summary>
    /// The zombie dies in slow motion, with the input off, for slowMoTime of game time (the HUD may be gone by
    /// then, when the player left the level).
    /// </summary>
    public void PerformSlowMo(BaseZombie zombie, HitInfo hitInfo, Action dieInSlowMo)
    {
        Time.timeScale = slowMoScale;
        IngameHUD.Ins.EnableInput(false);
        dieInSlowMo();
        Invoker.invoke(() =>
        {
            Time.timeScale = 1;
            if (IngameHUD.Ins != null)
                IngameHUD.Ins.EnableInput(true);
        }, slowMoTime);
    }

    static void OnThrowGrenade(object data)
    {
        Player player = Ins.GetPlayer();
        PlayerItem grenade = PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Grenade);
        if (player == null || grenade.amount <= 0)
        {
            return;
        }
        grenade.amount--;
        Ins.SchedulePlayerSave();
        player.ThrowGrenade();
        IngameHUD.Ins.UpdatePlayerItem();
        IngameHUD.Ins.DisableThrowGrenadeFor(throwGrenadeDelay);
    }

    static void OnUseMedKit(object data)
    {
        Player player = Ins.GetPlayer();
        PlayerItem medkit = PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Medkit);
        if (player == null || player.IsDead() || medkit.amount <= 0)
        {
            return;
        }
        medkit.amount--;
        Ins.SchedulePlayerSave();
        player.SetCurHP((int)player.GetMaxHP());
        IngameHUD.Ins.UpdatePlayerHealth();
        IngameHUD.Ins.UpdatePlayerItem();
    }

    /// <summary>
    /// One bullet pack for the gun in hand at its bullet price, in dollars.
    /// </summary>
    static void OnBuyAmmo(object data)
    {
        Player player = Ins.GetPlayer();
        if (player == null)
        {
            return;
        }
        Constants.ZCWeapon weapon = player.GetUsingWeapon().GetWeaponName();
        GunConfigurator gunCfg = Configurator.Ins.GetWeaponConfig(weapon);
        if (Mapping.GetWeaponType(weapon) == Constants.WeaponType.Melee || !PlayerSave.Ins.AffordableDollar(gunCfg.bulletPrice))
        {
            return;
        }
        PlayerSave.Ins.SubDollar(gunCfg.bulletPrice);
        GunSave gun = PlayerSave.Ins.GetPlayerWeapon(weapon);
        gun.currentBullet += gunCfg.bulletPack;
        Ins.SchedulePlayerSave();
        IngameHUD.Ins.UpdateGunCurrentAmmo(gun.currentBullet);
        EventManager.fire(Constants.ZCEvent.AmmoSufficent.ToString());
    }

    /// <summary>
    /// A zombie's hit on the player (one aimed at a target, such as the gate, is not): armor takes it
    /// first; a hit on the health shows the blood; at no health the mission fails.
    /// </summary>
    static void OnPlayerGetHit(object data)
    {
        PlayerGetHitInfo info = data as PlayerGetHitInfo;
        Player player = Ins.GetPlayer();
        if (player == null || player.IsDead() || !string.IsNullOrEmpty(info.targetName))
        {
            return;
        }
        bool hitArmor;
        bool dead = player.TakeDamaged((int)info.dmg, out hitArmor);
        Ins.SchedulePlayerSave();
        if (hitArmor)
        {
            IngameHUD.Ins.UpdatePlayerHealth();
        }
        else
        {
            IngameHUD.Ins.OnPlayerGetHit();
            IngameHUD.Ins.DrawCameraBlood();
        }
        if (dead)
        {
            IngameHUD.Ins.ShowMissionFailed();
        }
    }
}
