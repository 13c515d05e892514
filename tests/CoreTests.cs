/*
 * Checks the game's shared helpers one at a time: the string-keyed EventManager with its listeners
 * and request responders, the frame-driven Invoker, CoolDown, and the object Pool fed from a
 * registered prefab. It also covers the Utils lookups and formatters and Fx.SetValue's counting
 * text. Time-based helpers advance only through Host.Run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoreTests : GameTest
{
    [Fact]
    public void EventManagerRunsAListenerOnceAndLetsItRemoveItselfWhileFiring()
    {
        var calls = new List<string>();
        System.Action<object> first = null;
        // first is declared before it is assigned so that the lambda can name itself when
        // removing.
        first = data =>
        {
            calls.Add("first " + data);
            EventManager.removeListener("TestEvent", first);
        };
        System.Action<object> second = data => calls.Add("second " + data);
        EventManager.registerIfNotRegister("TestEvent", first);
        // The repeated registration is ignored; otherwise "first 1" would appear twice.
        EventManager.registerIfNotRegister("TestEvent", first);
        EventManager.registerIfNotRegister("TestEvent", second);

        EventManager.fire("TestEvent", 1);
        EventManager.fire("TestEvent", 2);
        EventManager.removeListener("TestEvent", second);

        // first removed itself during the first fire, yet second still ran that time; the second
        // fire reached only second.
        Assert.Equal(new[] { "first 1", "second 1", "second 2" }, calls);
    }

    [Fact]
    public void EventManagerAnswersARequestThroughItsResponder()
    {
        EventManager.RegisterResponse("TestRequest", data => (int)data * 2);
        Assert.Equal(42, EventManager.Request<int>("TestRequest", 21));
        EventManager.RemoveResponse("TestRequest");
        // With no responder, Request gives the type's default, 0 for int.
        Assert.Equal(0, EventManager.Request<int>("TestRequest", 21));
    }

    [Fact]
    public void InvokerRunsCallsOnTimeAndDropsRemovedOnes()
    {
        var calls = new List<object>();
        System.Action<object> removed = calls.Add;
        Invoker.invoke(() => calls.Add("delay"), 0.5f);
        Invoker.invokeLaterFrame(() => calls.Add("next frame"));
        Invoker.invoke(removed, 0.2f, "removed");
        Invoker.Remove(removed);

        Host.Run(2 * Host.FrameTime);
        // Two frames run only the next-frame call. The removed call never runs, and the 0.5 s call
        // arrives in the last 0.2 s window.
        Assert.Equal(new object[] { "next frame" }, calls);
        Host.Run(0.35f);
        Assert.Single(calls);
        Host.Run(0.2f);
        Assert.Equal(new object[] { "next frame", "delay" }, calls);
    }

    [Fact]
    public void CoolDownHeatsToItsMaxAndCoolsToZero()
    {
        var coolDown = new CoolDown(1f);
        Assert.True(coolDown.IsCool());
        // Two heats of 0.7 clamp at the maximum of 1. One cool of 0.6 leaves 0.4, which is not
        // cool, and the next clamps at 0.
        coolDown.Heat(0.7f);
        coolDown.Heat(0.7f);
        Assert.Equal(1f, coolDown.GetValue());
        coolDown.Cool(0.6f);
        Assert.False(coolDown.IsCool());
        coolDown.Cool(0.6f);
        Assert.True(coolDown.IsCool());
        Assert.Equal(0f, coolDown.GetValue());
    }

    [Fact]
    public void PoolHandsAReturnedObjectOutAgain()
    {
        Assets.AddPrefab("Test/Box", () => new GameObject("Box"));
        Object prefab = ResourceLoader.Ins.Load<Object>("Test/Box");
        // A pool of one: the second get makes a new object, while a returned object is deactivated
        // and is the next one handed out, active again.
        Pool.initPool(prefab, 1);

        GameObject first = Pool.getGameObject(prefab);
        GameObject second = Pool.getGameObject(prefab);
        Pool.putBackInPool(prefab, first);

        Assert.NotSame(first, second);
        Assert.False(first.activeSelf);
        Assert.Same(first, Pool.getGameObject(prefab));
        Assert.True(first.activeSelf);
    }

    [Fact]
    public void UtilsFindsChildrenAndTaggedParentsAndFormats()
    {
        var root = new GameObject("Root") { tag = Constants.Tag_Zombie };
        var arm = new GameObject("Arm");
        arm.transform.SetParent(root.transform);
        var hand = new GameObject("Hand") { tag = Constants.Tag_ZombieVulnerableSpot };
        hand.transform.SetParent(arm.transform);

        Assert.Same(hand.transform, Utils.FindDeepChild(root.transform, "Hand"));
        Assert.Null(Utils.FindDeepChild(root.transform, "Leg"));
        // FindSpecialParentTag climbs from the hand through the untagged arm to the tagged root.
        Assert.Same(root, Utils.FindSpecialParentTag(hand, Constants.Tag_Zombie));
        Assert.Equal(new[] { hand }, Utils.FindGameObjectsWithTag(root, Constants.Tag_ZombieVulnerableSpot));
        // GetWrapIndex wraps both ways: -1 of 5 gives 4 and 7 of 5 gives 2.
        Assert.Equal(4, Utils.GetWrapIndex(-1, 5));
        Assert.Equal(2, Utils.GetWrapIndex(7, 5));
        Assert.Equal("Main Base Defense 1", Utils.InsertSpaceBeettweenUpperOrNumber("MainBaseDefense1"));
        Assert.Equal("12,345,678", Utils.ToCommaSeperate(12345678));
        Assert.Equal("05", Utils.PaddingZero(5, 2));
    }

    [Fact]
    public void FxSetValueCountsTheTextUpToItsValue()
    {
        var text = new GameObject("Gold").AddComponent<Text>().gameObject.AddComponent<CText>();
        Fx.SetValue(text, 1500, 1, 0);

        Host.Run(0.5f);
        // The text is comma-grouped, so commas are stripped before parsing. Halfway, it must show
        // a value strictly between 0 and 1500.
        int halfway = int.Parse(text.GetTextComp().text.Replace(",", ""));
        Assert.InRange(halfway, 1, 1499);
        Host.Run(0.6f);
        Assert.Equal("1,500", text.GetTextComp().text);
    }
}
