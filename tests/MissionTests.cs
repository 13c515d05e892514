/*
 * Plays missions from the Menu to their end. A level is chosen on the world map or by firing
 * OnChooseLevel, one frame lets it load behind the loading screen, and a tap starts it. Zombies
 * are then damaged by GunHit2 events carrying hit infos built from real raycasts. Waves rewrites a
 * map's configured waves and must be called before the level is chosen; StartWave and Play wrap
 * the usual sequence. Host.Step advances one frame and Host.Run a span of game time. The
 * assertions read the HUD text, the recorded events, the zombies still alive and the save reloaded
 * from disk.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Constants;
using Wave = MapDataParser.Wave;

/// <summary>Missions played from the Menu: the level behind the loading screen, the zombies, the waves, the end and its reward.</summary>
public class MissionTests : GameTest
{
    public MissionTests()
    {
        // Every test begins on a returning player's Menu. Today's login is already in the save, so
        // a Menu reached again after a mission finds the day counted.
        Host.LoadSceneNow("Menu");
        Host.Run(0.2f);
        PlayerSave.Ins.LastLoginDay = Utils.GetCurrentDayOfYear();
    }

    static GameObject At(string path) { return Host.FindPath(path); }
    static string Text(string path) { return At(path).GetComponent<Text>().text; }
    static string Scene() { return SceneManager.GetActiveScene().name; }
    /// <summary>
    /// Every BaseZombie in the scene that is not dead, including one created outside the waves.
    /// </summary>
    static BaseZombie[] Alive() { return Object.FindObjectsOfType<BaseZombie>().Where(z => !z.IsDead()).ToArray(); }
    /// <summary>
    /// The first living zombie of that type, cast to T; it throws when none is alive. Skinner,
    /// Swat, Creeper and Witcher are taken as Walker below.
    /// </summary>
    static T Alive<T>(ZCZombie type) where T : BaseZombie { return (T)Alive().First(z => z.GetZombieType() == type); }

    static void Click(string path)
    {
        // Invokes the button without checking that it is shown, then advances one frame so the
        // handler's effects are in place.
        At(path).GetComponent<Button>().onClick.Invoke();
        Host.Step();
    }

    static List<object> Record(ZCEvent e)
    {
        var fired = new List<object>();
        // Null data is stored as the event itself, so an event fired without data still adds an
        // entry.
        EventManager.registerIfNotRegister(e.ToString(), data => fired.Add(data ?? e));
        return fired;
    }

    // A map's waves, written for the test.
    static void Waves(int level, params Wave[] waves)
    {
        // Replaces the waves of the map's configured spawn data; the level must be chosen
        // afterwards for it to use them.
        Configurator.Ins.GetMapData(level).spawnData.waves = waves.ToList();
    }

    // A gun's hit on the part, from just in front of it on the line from the camera.
    static HitInfo Hit(Transform part, float dmg, ZCWeapon gun = ZCWeapon.M4A1)
    {
        // The ray starts 0.6 units in front of the part on the camera's line, so the raycast meets
        // the part rather than anything between the camera and it. If nothing is hit, rayCastHit
        // stays at its default.
        Vector3 dir = (part.position - Camera.main.transform.position).normalized;
        var prop = new GunProperties { gun = gun, dmg = dmg, ray = new Ray(part.position - dir * 0.6f, dir) };
        Physics.Raycast(prop.ray, out prop.rayCastHit);
        return GameUtils.CreateHitInfoFrom(prop);
    }

    static void Shoot(Transform part, float dmg, ZCWeapon gun = ZCWeapon.M4A1)
    {
        // The hit is delivered by firing GunHit2, not by calling the zombie.
        EventManager.fire(ZCEvent.GunHit2.ToString(), Hit(part, dmg, gun));
    }

    /// <summary>
    /// Falls back to the zombie's own transform when it has no Hip child.
    /// </summary>
    static Transform Hip(BaseZombie z) { return z.transform.Find("Hip") ?? z.transform; }

    // After the level has been chosen: taps to start, then kills each wave as it comes until the Menu is back.
    static void Play()
    {
        // One frame loads the level. Then, for up to 600 frames, every living zombie takes 100000
        // damage until the Menu is the active scene; the cap ends a mission that never finishes.
        // The final 0.2 seconds let the Menu start.
        Host.Step();
        Click("Loading/TapToStart");
        for (int i = 0; i < 600 && Scene() != "Menu"; i++)
        {
            foreach (BaseZombie z in Alive())
                Shoot(Hip(z), 100000);
            Host.Step();
        }
        Host.Run(0.2f);
    }

    [Fact]
    public void AMissionFromTheWorldMapThroughItsWavesToSuccessWithTheRewardSaved()
    {
        var endWave = Record(ZCEvent.EndWave);
        PlayerSave save = PlayerSave.Ins;
        // Balances before the mission, compared with the reloaded save at the end.
        int dollar = save.GetDollar(), gold = save.GetGold(), exp = save.exp;
        At("WorldMap/P_City/LevelChoose(Clone)").GetComponent<Button>().onClick.Invoke();
        // The loading text shows right after the click. City is the active scene after one frame,
        // with the M4A1 already on the player.
        Assert.True(At("Loading/TxtLoading").activeInHierarchy);
        Host.Step();
        Assert.Equal("City", Scene());
        Assert.True(At("Loading/TxtTouchAnyWhere").activeInHierarchy);
        Assert.NotNull(At("PlayerContainer/Player/M4A1_WithHand(Clone)"));
        Click("Loading/TapToStart");
        Assert.False(At("Loading").activeSelf);
        // The first wave of map 1 has three zombies; 1000 damage each kills them, and one frame
        // later EndWave has fired once.
        Assert.Equal(3, Alive().Length);

        foreach (BaseZombie z in Alive())
            Shoot(Hip(z), 1000);
        Host.Step();
        Assert.Single(endWave);
        Assert.Equal("End Wave", Text("IngameHUD/txtMissionInfo/CText"));
        // After the wave delay plus 0.1 seconds the second wave stands: five zombies of the Walker
        // and Skinner types.
        Host.Run(Configurator.Ins.GetWaveDelay() + 0.1f);
        Assert.Equal(new[] { ZCZombie.Walker, ZCZombie.Skinner }, Alive().Select(z => z.GetZombieType()).Distinct().OrderBy(t => t));
        Assert.Equal(5, Alive().Length);
        foreach (BaseZombie z in Alive())
            Shoot(Hip(z), 1000);
        Host.Step();
        Assert.Equal("Mission Success", Text("IngameHUD/txtMissionInfo/CText"));
        // The Menu returns within 3.1 seconds of success. EndWave still has one entry: the last
        // wave ends in Mission Success, not in another EndWave.
        Host.Run(3.1f);
        Assert.Equal("Menu", Scene());
        Assert.Single(endWave);

        MapDataParser.Reward reward = Configurator.Ins.GetMapData(1).reward;
        // Reloads from disk, so the reward is checked as saved, not only in memory. Map 1's
        // mission is recorded as finished index 0.
        PlayerSave.Load();
        Assert.Equal(dollar + reward.dollar, PlayerSave.Ins.GetDollar());
        Assert.Equal(gold + reward.gold, PlayerSave.Ins.GetGold());
        Assert.Equal(exp + reward.exp, PlayerSave.Ins.exp);
        Assert.Equal(new List<int> { 0 }, PlayerSave.Ins.GetListFinishedMissionIdx());
    }

    [Fact]
    public void WhenThePlayerDiesTheMissionFailsWithoutARewardAndTheMenuComesBack()
    {
        // A single skinner against a player with no armor and 10 HP: within 6.5 seconds it reaches
        // and kills the player.
        Waves(1, new Wave { skinner = 1 });
        int dollar = PlayerSave.Ins.GetDollar();
        Click("WorldMap/btnQuickPlay");
        PlayerSave.Ins.SetArmorHP(0);
        Controller.Ins.GetPlayer().SetCurHP(10);
        Click("Loading/TapToStart");
        Host.Run(6.5f);
        Assert.True(Controller.Ins.GetPlayer().IsDead());
        Assert.Equal("Mission Failed", Text("IngameHUD/txtMissionInfo/CText"));
        Host.Run(3.1f);
        Assert.Equal("Menu", Scene());
        // A failed mission pays nothing and finishes nothing.
        Assert.Equal(dollar, PlayerSave.Ins.GetDollar());
        Assert.Empty(PlayerSave.Ins.GetListFinishedMissionIdx());
    }

    // The chosen first map with the given wave started, the player beyond harm; the zombies' hits and deaths recorded.
    static (List<object> hits, List<object> deaths) StartWave(Wave wave)
    {
        Waves(1, wave);
        var hits = Record(ZCEvent.PlayerGetHit);
        var deaths = Record(ZCEvent.ZombieDie);
        // The level is chosen by firing the event instead of pressing the world map button.
        EventManager.fire(ZCEvent.OnChooseLevel.ToString(), 1);
        Host.Step();
        // The player outlasts the whole wave, so every zombie's attacks can be recorded.
        Controller.Ins.GetPlayer().SetCurHP(100000);
        // The level's marks stand in a row ahead; set apart, the zombies end up side by side instead.
        foreach (Transform mark in GameObject.Find("WalkerSpawner").transform)
            mark.position = new Vector3(mark.position.z * 2 - 26, mark.position.y, 10);
        // The marks are moved before the tap, which starts the wave. Each new x is z * 2 - 26, at
        // z 10, so marks at z 13 and 15 end at x 0 and x 4.
        Click("Loading/TapToStart");
        return (hits, deaths);
    }

    static IEnumerable<ZCZombie> Attackers(List<object> hits)
    {
        // Every recorded hit must have an empty targetName. The zombie types are returned once
        // each, ordered by enum value, the order the expected arrays are written in.
        Assert.All(hits.Cast<PlayerGetHitInfo>(), h => Assert.Equal("", h.targetName));
        return hits.Cast<PlayerGetHitInfo>().Select(h => h.zombie).Distinct().OrderBy(t => t);
    }

    [Fact]
    public void WalkerLikeZombiesComeUpAttackAndDieByTheBaseZombieRules()
    {
        var (hits, deaths) = StartWave(new Wave { walker = 1, skinner = 1, swat = 1, creeper = 1, witcher = 1 });
        // Ten seconds let all five types walk up and strike; the Witcher's hit deals 20.
        Host.Run(10);
        Assert.Equal(new[] { ZCZombie.Walker, ZCZombie.Skinner, ZCZombie.Swat, ZCZombie.Creeper, ZCZombie.Witcher }, Attackers(hits));
        Assert.Contains(hits.Cast<PlayerGetHitInfo>(), h => h.zombie == ZCZombie.Witcher && h.dmg == 20);

        // A weak spot takes double damage; the body goes after its delay.
        Walker walker = Alive<Walker>(ZCZombie.Walker);
        Shoot(Hip(walker), 30);
        // 30 damage at the hip leaves 70 of 100. 35 at the vulnerable spot counts double, 70, and
        // kills.
        Assert.Equal(70, walker.GetCurrentHP());
        Shoot(walker.transform.Find("Hip/vulnerableSpot"), 35);
        Assert.True(walker.IsDead());
        Host.Run(Configurator.Ins.GetDestroyBodySec() + 0.1f);
        // Unity's == reports a destroyed object as null, so this holds once the body is gone after
        // the delay.
        Assert.True(walker == null);

        // A slash that kills at the head chops it off; an explosion kills; a shot in the body throws it.
        Walker skinner = Alive<Walker>(ZCZombie.Skinner);
        Transform head = skinner.transform.Find("Hip/Head");
        skinner.GetHitBySlash(Hit(head, 1000));
        // The slash that kills at the head hides the head at once, and the ChoppedHead object
        // appears within 0.1 seconds.
        Assert.False(head.gameObject.activeSelf);
        Host.Run(0.1f);
        Assert.NotNull(At("ChoppedHead"));
        Alive<Walker>(ZCZombie.Swat).ApplyExplosion(Vector3.zero, 10);
        Walker creeper = Alive<Walker>(ZCZombie.Creeper);
        Shoot(Hip(creeper), 1000);
        // A non-kinematic hip Rigidbody means the body went ragdoll. With the Walker, Skinner,
        // Swat and Creeper dead, four deaths are recorded.
        Assert.False(Hip(creeper).GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(4, deaths.Count);

        Shoot(Hip(Alive<Walker>(ZCZombie.Witcher)), 1000);
        Assert.Equal(5, deaths.Count);
        Host.Step();
        Assert.Equal("Mission Success", Text("IngameHUD/txtMissionInfo/CText"));
    }

    [Fact]
    public void TheBoomerExplodesBatsFlyTheirPointsAndTheNemesisAnnouncesItselfAndFeelsTheTesla()
    {
        var (hits, deaths) = StartWave(new Wave { boomer = 1, nemesis = 2, bat = 2 });
        // The HUD starts locked. A bat dies to a single point of damage, and the lock is gone
        // about two seconds in.
        Assert.True(At("IngameHUD/lockHUD").activeSelf);
        Host.Run(1);
        Shoot(Alive<Bat>(ZCZombie.Bat).transform, 1);
        Assert.Single(deaths);
        Host.Run(1.1f);
        Assert.False(At("IngameHUD/lockHUD").activeSelf);

        Host.Run(9);
        // Bats, the Boomer and the Nemeses all strike within the next nine seconds. The Boomer's
        // hit deals 30, and two deaths are on record by then.
        Assert.Equal(new[] { ZCZombie.Bat, ZCZombie.Boomer, ZCZombie.Nemesis }, Attackers(hits));
        Assert.Contains(hits.Cast<PlayerGetHitInfo>(), h => h.zombie == ZCZombie.Boomer && h.dmg == 30);
        Assert.Equal(2, deaths.Count);

        Nemesis nemesis = Alive<Nemesis>(ZCZombie.Nemesis);
        Animator animator = nemesis.GetComponent<Animator>();
        // A Tesla hit puts the Nemesis in HitByTesla, which returns to Attack after 1.1 seconds; a
        // killing shot then moves it to Die.
        Shoot(Hip(nemesis), 10, ZCWeapon.Tesla);
        Assert.Equal("HitByTesla", animator.currentState);
        Host.Run(1.1f);
        Assert.Equal("Attack", animator.currentState);
        Shoot(Hip(nemesis), 100000);
        Assert.Equal("Die", animator.currentState);
        // A slash kills the other one the same way, without a ragdoll.
        Nemesis slashed = Alive<Nemesis>(ZCZombie.Nemesis);
        slashed.GetHitBySlash(Hit(Hip(slashed), 100000));
        Assert.Equal("Die", slashed.GetComponent<Animator>().currentState);
        // The count stays at 2 after both Nemeses fall, so their deaths add no ZombieDie entry
        // here.
        Assert.Equal(2, deaths.Count);
        Host.Step();
        Assert.Equal("Mission Success", Text("IngameHUD/txtMissionInfo/CText"));
    }

    [Fact]
    public void AWaveEndsOnlyWhenItsOwnZombiesAreDead()
    {
        // Map 3 with two walkers, then one creeper.
        Waves(3, new Wave { walker = 2 }, new Wave { creeper = 1 });
        var endWave = Record(ZCEvent.EndWave);
        EventManager.fire(ZCEvent.OnChooseLevel.ToString(), 3);
        Host.Step();
        Assert.Equal("Factory", Scene());
        Click("Loading/TapToStart");
        BaseZombie[] wave = Alive();
        // Each wave zombie starts at 100 times the map's hitPointMul; with a multiplier of 1.5
        // that is 150.
        Assert.All(wave, z => Assert.Equal(100 * Configurator.Ins.GetMapData(3).spawnData.hitPointMul, z.GetCurrentHP()));
        // A walker loaded from Resources, outside the waves. Killing it together with one wave
        // walker does not end the wave.
        var stray = ((GameObject)Object.Instantiate(Resources.Load("Characters/Walker"))).GetComponent<BaseZombie>();
        stray.transform.position = new Vector3(10, -1.3f, 10);
        Host.Step();
        Shoot(Hip(stray), 1000);
        Shoot(Hip(wave[0]), 1000);
        Host.Step();
        Assert.Empty(endWave);
        Shoot(Hip(wave[1]), 1000);
        Host.Step();
        Assert.Single(endWave);
        Host.Run(Configurator.Ins.GetWaveDelay());
        // After the delay, only the next wave's creeper is alive.
        Assert.Equal(ZCZombie.Creeper, Assert.Single(Alive()).GetZombieType());
    }

    [Fact]
    public void X2BoostsDoubleDollarsAndExperienceAndAReplayCountsATimeNotASecondFinishedEntry()
    {
        // One walker keeps the mission short for Play.
        Waves(1, new Wave { walker = 1 });
        PlayerSave save = PlayerSave.Ins;
        save.SetX2Dollar(true);
        save.SetX2Exp(true);
        MapDataParser.Reward reward = Configurator.Ins.GetMapData(1).reward;
        int dollar = save.GetDollar(), gold = save.GetGold(), exp = save.exp;
        EventManager.fire(ZCEvent.OnChooseLevel.ToString(), 1);
        Play();
        // The x2 boosts double the dollar and exp rewards but not gold. The extra exp reaches rank
        // 2, which is announced in an OK dialog.
        Assert.Equal(dollar + 2 * reward.dollar, PlayerSave.Ins.GetDollar());
        Assert.Equal(gold + reward.gold, PlayerSave.Ins.GetGold());
        Assert.Equal(exp + 2 * reward.exp, PlayerSave.Ins.exp);
        Assert.Equal("Congratulation you have reached rank 2", Text("DialogOK/Text"));
        Click("DialogOK/btnOK");

        dollar = PlayerSave.Ins.GetDollar();
        Click("WorldMap/P_Massacre/LevelChoose(Clone)");
        // Replays the finished mission from Massacre.
        Click("Massacre/MissionItems/MissionItem(Clone)/btnGo");
        Play();
        Assert.Equal("Menu", Scene());
        // The replay leaves the finished list as it was and counts one replay. It pays a fifth of
        // the dollars, doubled by the boost: a reward of 100 gives 2 * 20 = 40.
        Assert.Equal(new List<int> { 0 }, PlayerSave.Ins.GetListFinishedMissionIdx());
        Assert.Equal(1, PlayerSave.Ins.GetOrCreateMissionRedoData(1).doTime);
        Assert.Equal(dollar + 2 * Mathf.Max(reward.dollar / 5, 1), PlayerSave.Ins.GetDollar());
    }
}
