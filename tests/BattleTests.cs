/*
 * Plays the level scene through the HUD's buttons and the F key. It checks ammo, reload, weapon
 * change, the scope, items, armor and health against the saved player and the weapon configs.
 * StartLevel prepares the Controller, the scene and the owned guns before the player builds its
 * weapons, and MakeBoomer puts a bare Boomer in front of the camera as a target. The small helpers
 * find HUD objects by path, count bullet holes and read the remaining clip from the player's guns,
 * active or not. Most waits use Host.Run; the katana test uses RunGame because its slow motion
 * changes how much game time each step covers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using W = Constants.ZCWeapon;

/// <summary>The battle on the level scene, driven from the HUD's controls, with a hand-built Boomer as the target.</summary>
public class BattleTests : GameTest
{
    const string Level = "City";
    // Where the level's wave walks up, between its nearest spawn point (z 10) and the player.
    const float WaveZ = 7;

    // The level as the Controller starts it: the Controller (kept from the Menu), the level scene, the player armed with
    // its two equipped guns (each owned with the given reserve; the first one's spread a shot set when given), the first put up.
    static void StartLevel(W first, W second, int reserve = 100, float spread = 0)
    {
        new GameObject("Controller").AddComponent<Controller>();
        Host.LoadSceneNow(Level);
        if (spread > 0)
            Configurator.Ins.GetWeaponConfig(first).GetBaseProp().acc = spread;
        foreach (W w in new[] { first, second }.Where(w => w != W.None))
        {
            GunSave gun = PlayerSave.Ins.GetPlayerWeapon(w);
            // A gun the save does not own yet is added, so any weapon can be tested; owned or new,
            // its reserve is then set to reserve.
            if (gun == null)
                PlayerSave.Ins.GetListGuns().Add(gun = new GunSave(w, true, 0, 0, 1));
            gun.currentBullet = reserve;
        }
        Controller.Ins.GetPlayer().CreateWeapon(first, second);
        Host.Run(1.2f);
    }

    // A Boomer whose head (a box of its own) is at the camera's height, its body (the Hip) below.
    static Boomer MakeBoomer(float z, int hp = 1000)
    {
        var go = new GameObject("Boomer") { tag = Constants.Tag_Zombie };
        // With the root at y -1, the Hip at local 0 stays at world y -1 and the Head at local 1
        // lands at world y 0.
        go.transform.position = new Vector3(0, -1, z);
        go.AddComponent<Animator>();
        go.AddComponent<NavMeshAgent>();
        GameObject hip = Child(go, "Hip", 0);
        // Only the Hip gets a Rigidbody; the Head is a bare collider.
        hip.AddComponent<Rigidbody>();
        GameObject head = Child(go, "Head", 1);
        Boomer boomer = go.AddComponent<Boomer>();
        boomer.upper = head.transform;
        boomer.lower = hip.transform;
        // init runs after upper and lower are set. The default hp of 1000 is the figure the firing
        // tests compare against.
        boomer.init(hp);
        return boomer;
    }

    static GameObject Child(GameObject parent, string name, float y)
    {
        var go = new GameObject(name);
        // worldPositionStays false makes the local position below count from the parent.
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(0, y, 0);
        go.AddComponent<BoxCollider>();
        return go;
    }

    // Game time, which slow motion stretches.
    static void RunGame(float seconds)
    {
        float end = Time.time + seconds;
        // The small margin ends the loop when rounding leaves Time.time a hair under end, instead
        // of stepping one frame more.
        while (Time.time < end - 0.0001f)
            Host.Step();
    }

    static GameObject Find(string path) { return Host.FindPath(path); }
    static HoldDownableButton Hold(string name) { return Find("IngameHUD/" + name).GetComponent<HoldDownableButton>(); }
    static void Click(string name) { Find("IngameHUD/" + name).GetComponent<Button>().onClick.Invoke(); }
    static string Text(string path) { return Find("IngameHUD/" + path).GetComponent<Text>().text; }
    static int ClipSize(W w) { return Configurator.Ins.GetWeaponConfig(w).clipSize; }
    static float Hp() { return Find("IngameHUD/HPAndArmor/hpSlider").GetComponent<Slider>().value * 100; }
    /// <summary>
    /// Inactive guns are included, so the second gun can be read too. First throws if the player
    /// has no gun of that name.
    /// </summary>
    static int Remain(W w) { return Find("PlayerContainer/Player").GetComponentsInChildren<BaseGun>(true).First(g => g.GetWeaponName() == w).RemainBullet(); }
    /// <summary>
    /// Counts every object in the scene named BulletHole(Clone), wherever it hangs.
    /// </summary>
    static int Holes() { return Object.FindObjectsOfType<Transform>().Count(t => t.name == "BulletHole(Clone)"); }

    [Fact]
    public void FireButtonShootsTheZombieInTheCrosshair()
    {
        StartLevel(W.AK47, W.M4A1, spread: 20);
        Boomer boomer = MakeBoomer(20);
        Host.Step();
        // One step after the press, the first shot shows the muzzle flare, turns the player off
        // its rest rotation and draws a bullet line.
        Hold("btnFire").OnPointerDown(null);
        Host.Step();
        Assert.True(Find("IngameHUD/Fx/Flare").activeSelf);
        Assert.True(Find("PlayerContainer/Player").transform.localRotation != Quaternion.identity);
        Assert.Contains(Object.FindObjectsOfType<LineRenderer>(), l => l.name == "BulletLine(Clone)");
        Host.Run(0.5f);
        // Half a second of held fire pushes the left crosshair arm out beyond the minimum gap.
        Assert.True(Find("IngameHUD/CrossHair/Left").transform.localPosition.x < -Constants.minDistanceBeetweenCrossHaire);
        Hold("btnFire").OnPointerUp(null);
        Host.Step();
        // Shots are read off the clip, because the 100-round reserve is untouched until a reload.
        // txtAmmo1 shows the clip followed by a slash, and txtAmmo2 shows the reserve.
        int shots = ClipSize(W.AK47) - Remain(W.AK47);
        Assert.True(shots > 1);
        Assert.True(boomer.GetCurrentHP() < 1000);
        Assert.Equal(Remain(W.AK47) + "/", Text("txtAmmo1"));
        Assert.Equal("100", Text("txtAmmo2"));
        Assert.True(Find("PlayerContainer/Player/AK47_WithHand(Clone)/Barrel/Tip/Laser").GetComponent<LineRenderer>().GetPosition(1).z > 4);

        // The F key fires the same way: holding it for 0.3 s takes more rounds from the clip.
        Input.Press(KeyCode.F);
        Host.Run(0.3f);
        Input.Release(KeyCode.F);
        Host.Step();
        Assert.True(ClipSize(W.AK47) - Remain(W.AK47) > shots);
    }

    [Fact]
    public void AShotLeavesAHoleInTheWallButNotInAZombie()
    {
        // With no zombie in the way, the single M4A1 shot leaves one hole, parented to the Wall it
        // struck.
        StartLevel(W.M4A1, W.None);
        Hold("btnFire").OnPointerDown(null);
        Host.Step();
        Hold("btnFire").OnPointerUp(null);
        Host.Step();
        Assert.Equal(1, Holes());
        Assert.Equal("Wall", Object.FindObjectsOfType<Transform>().First(t => t.name == "BulletHole(Clone)").parent.name);

        // The Boomer 20 ahead stands in the line of fire, so the next shot costs it HP and adds no
        // second hole.
        Boomer boomer = MakeBoomer(20);
        Host.Run(1);
        Hold("btnFire").OnPointerDown(null);
        Host.Step();
        Hold("btnFire").OnPointerUp(null);
        Host.Step();
        Assert.True(boomer.GetCurrentHP() < 1000);
        Assert.Equal(1, Holes());
    }

    [Fact]
    public void ReloadButtonRefillsTheClipFromTheReserve()
    {
        StartLevel(W.AK47, W.None, reserve: 5);
        int clip = ClipSize(W.AK47);
        Hold("btnFire").OnPointerDown(null);
        Host.Run(0.2f);
        Hold("btnFire").OnPointerUp(null);
        // 0.2 s of fire spends between one and five rounds. With a reserve of 5 and, say, 3 spent,
        // the reload fills the clip and leaves 2 in reserve.
        int missing = clip - Remain(W.AK47);
        Assert.InRange(missing, 1, 5);
        Hold("btnReload").OnPointerDown(null);
        // A press and release is enough to start the reload; the wait covers the config's reload
        // time plus 0.1 s.
        Hold("btnReload").OnPointerUp(null);
        Host.Run(Configurator.Ins.GetWeaponConfig(W.AK47).GetBaseProp().reloadTime + 0.1f);
        Assert.Equal(clip, Remain(W.AK47));
        Assert.Equal(5 - missing, PlayerSave.Ins.GetPlayerWeapon(W.AK47).currentBullet);
        Assert.Equal(clip + "/", Text("txtAmmo1"));
        Assert.Equal((5 - missing).ToString(), Text("txtAmmo2"));
    }

    [Fact]
    public void ReloadGivesLessThanAskedWhenTheReserveIsShortThenOutOfAmmoBlinks()
    {
        StartLevel(W.AK47, W.None, reserve: 2);
        int clip = ClipSize(W.AK47);
        Hold("btnFire").OnPointerDown(null);
        GunTechnicalProperties prop = Configurator.Ins.GetWeaponConfig(W.AK47).GetBaseProp();
        // fRate times a round count gives seconds, so this holds fire for one and a half clips
        // plus a reload. The clip empties, the reload can move only the 2 reserve rounds, and
        // those 2 are still in the clip after release.
        Host.Run(prop.fRate * clip * 1.5f + prop.reloadTime + 0.3f);
        Hold("btnFire").OnPointerUp(null);
        Assert.Equal(2, Remain(W.AK47));
        Assert.Equal(0, PlayerSave.Ins.GetPlayerWeapon(W.AK47).currentBullet);

        // A second press fires those 2. With clip and reserve both at 0, the out-of-ammo text
        // shows, and its alpha changes within 0.2 s.
        Hold("btnFire").OnPointerDown(null);
        Host.Run(1);
        Assert.Equal(0, Remain(W.AK47));
        Assert.True(Find("IngameHUD/outOfAmmo").activeSelf);
        float alpha = Find("IngameHUD/outOfAmmo").GetComponent<Text>().color.a;
        Host.Run(0.2f);
        Assert.NotEqual(alpha, Find("IngameHUD/outOfAmmo").GetComponent<Text>().color.a);
    }

    [Fact]
    public void TheTriggerIsIgnoredWhileReloading()
    {
        StartLevel(W.P90, W.None);
        // One shot, then a reload started while the clip still holds rounds.
        Hold("btnFire").OnPointerDown(null);
        Host.Step();
        Hold("btnFire").OnPointerUp(null);
        Hold("btnReload").OnPointerDown(null);
        Host.Step();
        int remain = Remain(W.P90);
        // Holding fire during the reload must not take any round from the clip.
        Hold("btnFire").OnPointerDown(null);
        Host.Run(0.5f);
        Assert.Equal(remain, Remain(W.P90));
    }

    [Fact]
    public void BoostsGiveBulletsWithoutReserveAndReloadAtOnce()
    {
        // The reserve is 0, yet with infinite bullets and no reload the Glock keeps firing.
        StartLevel(W.Glock, W.None, reserve: 0);
        PlayerSave.Ins.SetInfiniteBullet(true);
        PlayerSave.Ins.SetNoReload(true);
        int clip = ClipSize(W.Glock);
        Hold("btnFire").OnPointerDown(null);
        // This is the fire time of three rounds more than a clip. The clip ends above clip - 5
        // while the reserve stays 0, so the rounds came from neither.
        Host.Run(Configurator.Ins.GetWeaponConfig(W.Glock).GetBaseProp().fRate * (clip + 3));
        Assert.True(Remain(W.Glock) > clip - 5);
        Assert.Equal(0, PlayerSave.Ins.GetPlayerWeapon(W.Glock).currentBullet);
        Assert.True(Find("IngameHUD/imgInf").activeSelf);
        Assert.False(Find("IngameHUD/outOfAmmo").activeSelf);
    }

    [Fact]
    public void ChangeWeaponAndTheAK47VIPScope()
    {
        StartLevel(W.AK47VIP, W.KSG);
        Assert.True(Find("IngameHUD/btnAim").activeSelf);
        // Aiming narrows the main camera's field of view to 30 within 0.6 s, and starting a reload
        // brings it back to 60.
        Click("btnAim");
        Host.Run(0.6f);
        Assert.Equal(30, Camera.main.fieldOfView, 1);
        Hold("btnFire").OnPointerDown(null);
        Host.Run(0.3f);
        Hold("btnFire").OnPointerUp(null);
        Hold("btnReload").OnPointerDown(null);
        Host.Run(0.4f);
        Assert.Equal(60, Camera.main.fieldOfView, 1);

        // The reload is waited out before the change. The KSG then shows its own icon and has no
        // aim button.
        Host.Run(Configurator.Ins.GetWeaponConfig(W.AK47VIP).GetBaseProp().reloadTime);
        Hold("btnChangeWeapon").OnPointerDown(null);
        Host.Step();
        Assert.Equal("KSG", Find("IngameHUD/topGunIcon/imgGunIcon").GetComponent<Image>().sprite.name);
        Assert.False(Find("IngameHUD/btnAim").activeSelf);
    }

    [Fact]
    public void ChangeWeaponWithOneGunKeepsItInHand()
    {
        StartLevel(W.M4A1, W.None);
        // With None as the second gun, the change leaves the M4A1 in hand and firing.
        Hold("btnChangeWeapon").OnPointerDown(null);
        Host.Run(1);
        Hold("btnFire").OnPointerDown(null);
        Host.Run(0.3f);
        Assert.True(Remain(W.M4A1) < ClipSize(W.M4A1));
    }

    [Fact]
    public void KatanaSlashComboChopsTheHeadInSlowMotion()
    {
        StartLevel(W.Katana, W.None);
        // A 150 HP Boomer 3 ahead is within katana reach: the first slash takes 100 and leaves 50.
        Boomer boomer = MakeBoomer(3, 150);
        Host.Step();
        Hold("btnFire").OnPointerDown(null);
        Animator animator = Find("PlayerContainer/Player/Katana(Clone)/Model").GetComponent<Animator>();
        Assert.Equal("Atk", animator.currentState);
        RunGame(0.75f);
        Assert.Equal(50, boomer.GetCurrentHP());
        RunGame(0.1f);
        // Shortly after the slash lands, time slows to a tenth and the HUD is locked. 0.85 s of
        // game time later, the scale is back to 1.
        Assert.Equal(0.1f, Time.timeScale);
        Assert.True(Find("IngameHUD/lockHUD").activeSelf);
        RunGame(0.85f);
        Assert.Equal(1, Time.timeScale);

        // A second press starts the second slash, which kills the Boomer and puts a headshot popup
        // on the HUD.
        Hold("btnFire").OnPointerDown(null);
        Assert.Equal("Atk2", animator.currentState);
        RunGame(0.8f);
        Assert.True(boomer.IsDead());
        Assert.NotNull(Find("IngameHUD/HeadShot(Clone)"));
    }

    [Fact]
    public void M4A1VIPLaunchesAGrenadeWhenCool()
    {
        StartLevel(W.M4A1VIP, W.None);
        Boomer boomer = MakeBoomer(WaveZ);
        Host.Step();
        Image fill = Find("IngameHUD/btnGrenadeLaunch").GetComponent<Image>();
        // The launcher's fill is 0 while cool. The first click launches and fills it close to 1,
        // so the second click, made while hot, adds no grenade.
        Assert.Equal(0, fill.fillAmount);
        Click("btnGrenadeLaunch");
        Host.Step();
        Assert.InRange(fill.fillAmount, 0.9f, 1f);
        Click("btnGrenadeLaunch");
        Assert.Single(Object.FindObjectsOfType<Rigidbody>(), r => r.name == "Grenade(Clone)");
        // Within 2.1 s the grenade kills the Boomer at WaveZ, and the fill has begun to drop.
        Host.Run(2.1f);
        Assert.True(boomer.IsDead());
        Assert.True(fill.fillAmount < 1);
    }

    [Fact]
    public void ItemButtonsThrowAGrenadeUseAMedkitAndBuyAmmo()
    {
        StartLevel(W.AK47, W.None);
        Boomer boomer = MakeBoomer(WaveZ);
        PlayerItem grenades = PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Grenade);
        PlayerItem medkits = PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Medkit);
        // One of each item, so the second clicks check the empty case.
        grenades.amount = 1;
        medkits.amount = 1;
        Click("btnGrenade");
        Assert.Equal(0, grenades.amount);
        Assert.Equal("x 0", Text("btnGrenade/txtGrenade"));
        // The thrown grenade kills the Boomer within 2.1 s, and a click with no grenade left
        // changes nothing.
        Host.Run(2.1f);
        Assert.True(boomer.IsDead());
        Click("btnGrenade");
        Assert.Equal(0, grenades.amount);

        // With armor at 0, a 60-point hit takes HP from 100 to 40 and the medkit heals it back to
        // 100. Once the medkit is used up, a second hit leaves HP at 40.
        PlayerSave.Ins.SetArmorHP(0);
        var hit = new PlayerGetHitInfo { zombie = Constants.ZCZombie.Boomer, dmg = 60 };
        EventManager.fire(Constants.ZCEvent.PlayerGetHit.ToString(), hit);
        Click("btnMedkit");
        Assert.Equal(100, Hp());
        Assert.Equal("x 0", Text("btnMedkit/txtMedkit"));
        EventManager.fire(Constants.ZCEvent.PlayerGetHit.ToString(), hit);
        Click("btnMedkit");
        Assert.Equal(40, Hp(), 3);

        GunConfigurator cfg = Configurator.Ins.GetWeaponConfig(W.AK47);
        // Adding the difference sets the balance to exactly one pack's price. The first purchase
        // leaves 0 dollars and adds bulletPack to the reserve; the second is refused.
        PlayerSave.Ins.AddDollar(cfg.bulletPrice - PlayerSave.Ins.GetDollar());
        Click("btnBuyAmmo");
        Assert.Equal(0, PlayerSave.Ins.GetDollar());
        Assert.Equal(100 + cfg.bulletPack, PlayerSave.Ins.GetPlayerWeapon(W.AK47).currentBullet);
        Assert.Equal((100 + cfg.bulletPack).ToString(), Text("txtAmmo2"));
        Click("btnBuyAmmo");
        Assert.Equal(100 + cfg.bulletPack, PlayerSave.Ins.GetPlayerWeapon(W.AK47).currentBullet);
    }

    [Fact]
    public void AZombieHitTakesTheArmorFirstThenHealthUntilTheMissionFails()
    {
        StartLevel(W.AK47, W.None);
        // 10 armor against a 25-point hit: the armor drops to 0 and health stays 100, so damage
        // beyond the armor is not carried over.
        PlayerSave.Ins.SetArmorHP(10);
        var hit = new PlayerGetHitInfo { zombie = Constants.ZCZombie.Boomer, dmg = 25 };
        EventManager.fire(Constants.ZCEvent.PlayerGetHit.ToString(), hit);
        Assert.Equal(0, PlayerSave.Ins.GetArmorHP());
        Assert.Equal(100, Hp());
        Assert.Equal(0, Find("IngameHUD/HPAndArmor/armorSlider").GetComponent<Slider>().value);

        // Without armor now, 30 takes HP to 70 and shows the blood effects.
        hit.dmg = 30;
        EventManager.fire(Constants.ZCEvent.PlayerGetHit.ToString(), hit);
        Assert.Equal(70, Hp(), 3);
        Assert.True(Find("IngameHUD/Fx/Blood").activeSelf);
        Assert.NotNull(Find("IngameHUD/Fx/Fx_CameraBlood(Clone)"));

        // 80 against the remaining 70 stops HP at 0 rather than below, fails the mission and locks
        // the HUD.
        hit.dmg = 80;
        EventManager.fire(Constants.ZCEvent.PlayerGetHit.ToString(), hit);
        Assert.Equal(0, Hp());
        Assert.Equal("Mission Failed", Text("txtMissionInfo/CText"));
        Assert.True(Find("IngameHUD/lockHUD").activeSelf);
    }
}
