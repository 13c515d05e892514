/*
 * Drives the base-defence scene through the game's event bus and the captured console. The
 * constructor sends Console output into a StringWriter, so GameOver can search it for the game's
 * message. The constructor also listens for zombies reaching a destination, and OnReached keeps in
 * nearestToFailedPoint how close the nearest zombie was whenever one reached the main outpost.
 * Tests start the scene from the menu button or through StartDefense, and advance the host clock
 * with RunUntil or Host.Run. Hit fakes zombie blows, and the Wall request reads the wall's state
 * back. Dispose undoes both the console swap and the listener.
 */
using System;
using System.IO;
using System.Linq;
using PassingData;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Constants;

/// <summary>Base defence: the spawn timeline's zombies at the gate, the wall's collapse and the way to the failed point.</summary>
public class BaseDefenseTests : GameTest, IDisposable
{
    /// <summary>
    /// Where zombies head once the wall has collapsed; the wall's own answer is checked against
    /// this same point.
    /// </summary>
    static readonly Vector3 failedPoint = new Vector3(0, -1.3f, -5);

    readonly TextWriter stdout = Console.Out;
    readonly StringWriter log = new StringWriter();
    // How near the failed point the nearest zombie is when one reaches the main outpost.
    float nearestToFailedPoint = float.MaxValue;

    public BaseDefenseTests()
    {
        Console.SetOut(log);
        // registerIfNotRegister keeps the handler from being added twice to the shared bus.
        EventManager.registerIfNotRegister(ZCEvent.ZombieReachedDestination.ToString(), OnReached);
    }

    void IDisposable.Dispose()
    {
        Console.SetOut(stdout);
        EventManager.removeListener(ZCEvent.ZombieReachedDestination.ToString(), OnReached);
        // The plain Dispose call cannot reach this explicit interface implementation, so it goes
        // to another Dispose and does not recurse.
        Dispose();
    }

    void OnReached(object target)
    {
        // The cast expects the event data to be the target's name as a string, and Min throws if
        // no zombie is left when the event arrives.
        if ((string)target == ZombieTargetName_MainOutPost)
            nearestToFailedPoint = Math.Min(nearestToFailedPoint, Zombies().Min(z => Vector3.Distance(z.transform.position, failedPoint)));
    }

    /// <summary>
    /// Works only while the constructor's redirect is in place, and matches anything the game has
    /// written to Console since then.
    /// </summary>
    bool GameOver() { return log.ToString().Contains("Game Over"); }

    // The scene as the Controller loads it, which arms the player.
    static void StartDefense()
    {
        new GameObject("Controller").AddComponent<Controller>();
        Host.LoadSceneNow("MainBaseDefense");
        Host.Step();
    }

    static BaseZombie[] Zombies() { return UnityEngine.Object.FindObjectsOfType<BaseZombie>(); }

    static void RunUntil(Func<bool> done, float seconds)
    {
        // Steps at most seconds / Host.FrameTime frames and stops early once done is true. The
        // assert after the loop makes a timeout fail the test instead of returning quietly.
        for (int i = 0; i < seconds / Host.FrameTime && !done(); i++)
            Host.Step();
        Assert.True(done());
    }

    static void Hit(float dmg, string targetName)
    {
        // targetName decides what the blow counts against: the collapse test shows that gate hits
        // damage the wall and hits with other names do not.
        EventManager.fire(ZCEvent.PlayerGetHit.ToString(), new PlayerGetHitInfo { dmg = dmg, targetName = targetName });
    }

    static Res_IsWallCollapsed Wall()
    {
        return EventManager.Request<Res_IsWallCollapsed>(ZCEvent.Request_IsWallCollapsed.ToString(), null);
    }

    [Fact]
    public void TheBaseDefenceButtonPlaysTheTimelineUntilTheZombiesBreakThrough()
    {
        Host.LoadSceneNow("Menu");
        Host.Run(0.2f);
        Host.FindPath("WorldMap/btnMainBaseDefense").GetComponent<Button>().onClick.Invoke();
        Host.Run(1.2f);
        Assert.Equal("MainBaseDefense", SceneManager.GetActiveScene().name);
        Assert.Equal(ZCWeapon.M4A1, Controller.Ins.GetPlayer().GetUsingWeapon().GetWeaponName());
        Assert.Equal(6, Zombies().Length);
        // The timeline's zombies must bring the wall down within 30 seconds, before any game-over
        // message.
        RunUntil(() => Wall().collapsed, 30);
        Assert.False(GameOver());
        // After 1.1 s more, the wall piece has sunk to local y -5, compared to three decimal
        // places.
        Host.Run(1.1f);
        Assert.Equal(-5, Host.FindPath("MainBaseHandler/Map/MainBaseSlotInfo/Wall/Wall1(Clone)").transform.localPosition.y, 3);
        // The zombies then walk through, and one is within 1.6 of the failed point before the game
        // ends.
        RunUntil(GameOver, 30);
        Assert.True(nearestToFailedPoint <= 1.6f);
    }

    [Fact]
    public void OnlyGateHitsCountAgainstTheWallUntilItCollapsesOnce()
    {
        StartDefense();
        int collapses = 0;
        Action<object> count = data => collapses++;
        EventManager.registerIfNotRegister(ZCEvent.WallCollapsed.ToString(), count);
        // 499 at the gate leaves the wall up. The 300 aimed at an empty name is not counted, so
        // the 1 that follows brings gate damage to exactly 500 and collapses the wall. The further
        // 500 raises no second WallCollapsed.
        Hit(499, ZombieTargetName_MainGate);
        Hit(300, string.Empty);
        Assert.False(Wall().collapsed);
        Hit(1, ZombieTargetName_MainGate);
        Hit(500, ZombieTargetName_MainGate);
        EventManager.removeListener(ZCEvent.WallCollapsed.ToString(), count);
        Assert.Equal(1, collapses);
        Assert.Equal(failedPoint, Wall().failedPoint);
        // Once collapsed, the wall answers with the failed point and three next positions at z 8:
        // one in the centre and one six to each side.
        Assert.Equal(new[] { new Vector3(0, -1.3f, 8), new Vector3(-6, -1.3f, 8), new Vector3(6, -1.3f, 8) }, Wall().nextPositions);
    }

    [Fact]
    public void ZombiesSpawnAtTheirGroupsPointsAndAttackAtTheNearestWallPosition()
    {
        StartDefense();
        // Group 1's coordinator turned a quarter from its group: each route point keeps its spawn point's side.
        Transform coord = GameObject.Find("Coord1").transform;
        coord.rotation = Quaternion.Euler(0, 90, 0);
        RunUntil(() => Zombies().Length > 0, 2);
        Transform group1 = GameObject.Find(Tag_MarkPoint_SpawnGroup + 1).transform;
        // The expected route point of each left-side zombie is its position in group 1's local
        // space, carried into the rotated coordinator's space.
        var routes = Zombies().Where(z => z.transform.position.x < 0).ToDictionary(z => z, z => coord.TransformPoint(group1.InverseTransformPoint(z.transform.position)));
        foreach (int id in new[] { 1, 2 })
        {
            var points = GameObject.Find(Tag_MarkPoint_SpawnGroup + id).GetComponent<SpawnGroup>().GetSpawnPoints();
            // Each of the two groups must have exactly three zombies standing on its own spawn
            // points.
            Assert.Equal(3, Zombies().Count(z => points.Contains(z.transform.position)));
        }
        Host.Run(0.2f);
        // Within 0.2 s, every agent has been sent to its mapped point.
        Assert.All(routes, r => Assert.True(Vector3.Distance(r.Value, r.Key.GetComponent<NavMeshAgent>().destination) < 0.01f));
        Host.Run(6);
        Transform wall = GameObject.Find("WallPositions").transform;
        Assert.All(Zombies(), z =>
        {
            Assert.Equal("Attack", z.GetComponent<Animator>().currentState);
            // After 6 s, every zombie is attacking at the Left or Right wall position that matches
            // its side of x 0, and the wall still stands.
            Assert.Equal(wall.Find(z.transform.position.x < 0 ? "Left" : "Right").position, z.GetComponent<NavMeshAgent>().destination);
        });
        Assert.False(Wall().collapsed);
    }

    // The HP the zombies lose to the equipped turret in three seconds.
    static float TurretDamage()
    {
        StartDefense();
        RunUntil(() => Zombies().Length > 0, 2);
        // With every zombie set to 1000 HP, 1000 minus a zombie's current HP is the damage the
        // turret dealt to it.
        foreach (BaseZombie z in Zombies())
            z.init(1000);
        Host.Run(3);
        return Zombies().Sum(z => 1000 - z.GetCurrentHP());
    }

    [Fact]
    public void TheTurretHitsTheZombiesAtItsRateAndHarderOnceUpgraded()
    {
        float lost = TurretDamage();
        // The unupgraded turret takes 60 HP in three seconds.
        Assert.Equal(60, lost);
        Host.Reset();
        // Host.Reset starts over, and the Turrel1 upgrade's startIdx is raised to 2 and saved
        // before the scene is loaded again.
        PlayerSave.Ins.ListPlayerOutPostUpgrade.Find(u => u.upgradeID == OutPostUpgradeID.Turrel1).startIdx = 2;
        PlayerSave.Ins.Save();
        lost = TurretDamage();
        // A multiple of 15 between 105 and 120 leaves only 105 or 120.
        Assert.Equal(0, lost % 15);
        Assert.InRange(lost, 105, 120);
    }

    [Fact]
    public void ZombiesReachingTheFallenGateGoOnToTheFailedPoint()
    {
        StartDefense();
        // 500 at the gate collapses the wall at once, so the zombies go straight on to the failed
        // point.
        Hit(500, ZombieTargetName_MainGate);
        RunUntil(GameOver, 20);
        Assert.True(nearestToFailedPoint <= 1.6f);
    }
}
