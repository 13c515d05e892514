using System;
using System.Collections.Generic;

/// <summary>
/// Tracks the player's quests.
/// </summary>
public class MissionHandler
{
    private static MissionHandler ins;
    public static MissionHandler Ins { get { if (ins == null) ins = new MissionHandler(); return ins; } }

    public void UpgradeWeapon()
    {
        throw new NotImplementedException();
    }

    public void OnCompleteIAPPurchase()
    {
        throw new NotImplementedException();
    }

    public List<Quest> GetPlayerQuest()
    {
        throw new NotImplementedException();
    }
}
