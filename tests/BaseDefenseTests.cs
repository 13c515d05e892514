using System;
using System.Linq;
using PassingData;
using UnityEngine;
using Xunit;
using static Constants;

/// <summary>Base defence: the spawn timeline's zombies at the gate, the wall's collapse and the way to the failed point.</summary>
public class BaseDefenseTests : GameTest
{
    // The scene as the Controller loads it, the player armed with the new player's M4A1.
    static void StartDefense()
    {
        new GameObject("Controller").AddComponent<Controller>();
        Host.LoadSceneNow("MainBaseDefense");
        Controller.Ins.GetPlayer().CreateWeapon(ZCWeapon.M4A1, ZCWeapon.None);
        Host.Step();
    }

    static void Hit(float dmg, string targetName)
    {
        EventManager.fire(ZCEvent.PlayerGetHit.ToString(), new PlayerGetHitInfo { dmg = dmg, targetName = targetName });
    }

    static bool Collapsed()
    {
        return EventManager.Request<Res_IsWallCollapsed>(ZCEvent.Request_IsWallCollapsed.ToString(), null).collapsed;
    }

    [Fact]
    public void OnlyGateHitsCountAgainstTheWallUntilItCollapsesOnce()
    {
        StartDefense();
        int collapses = 0;
        Action<object> count = data => collapses++;
        EventManager.registerIfNotRegister(ZCEvent.WallCollapsed.ToString(), count);
        Hit(499, ZombieTargetName_MainGate);
        Hit(300, string.Empty);
        Assert.False(Collapsed());
        Hit(1, ZombieTargetName_MainGate);
        Hit(500, ZombieTargetName_MainGate);
        EventManager.removeListener(ZCEvent.WallCollapsed.ToString(), count);
        Assert.Equal(1, collapses);
        Res_IsWallCollapsed res = EventManager.Request<Res_IsWallCollapsed>(ZCEvent.Request_IsWallCollapsed.ToString(), null);
        Assert.True(res.collapsed);
        Assert.Equal(new Vector3(0, 0, -5), res.failedPoint);
        Assert.Equal(new[] { new Vector3(0, 0, 8), new Vector3(-6, 0, 8), new Vector3(6, 0, 8) }, res.nextPositions);
        Host.Run(1.1f);
        Assert.Equal(-5, Host.FindPath("MainBaseHandler/Map/MainBaseSlotInfo/Wall/Wall1(Clone)").transform.localPosition.y, 3);
    }
}
