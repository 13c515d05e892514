/*
 * Counts quest progress in the player's save: each game event adds one to the quest with its id
 * and writes the save file at once.
 */
using System.Collections.Generic;

/// <summary>
/// Tracks the player's quests, kept in the player's save.
/// </summary>
public class MissionHandler
{
    private static MissionHandler ins;
    public static MissionHandler Ins { get { if (ins == null) ins = new MissionHandler(); return ins; } }

    public void UpgradeWeapon()
    {
        Progress("UpgradeWeapon");
    }

    public void OnCompleteIAPPurchase()
    {
        // Set before Progress so that the single Save call inside it also stores this flag.
        PlayerSave.Ins.ChargedFirstTime = true;
        Progress("IAPPurchase");
    }

    public List<Quest> GetPlayerQuest()
    {
        return PlayerSave.Ins.quests;
    }

    /// <summary>
    /// The id must match a quest in the save; with no match, Find returns null and the increment
    /// throws.
    /// </summary>
    void Progress(string id)
    {
        GetPlayerQuest().Find(q => q.id == id).progress++;
        PlayerSave.Ins.Save();
    }
}
