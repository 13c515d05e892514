using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Tracks the player's quests, saved as JSON beside the player's save.
/// </summary>
[Serializable]
public class MissionHandler
{
    private static MissionHandler ins;
    public static MissionHandler Ins { get { if (ins == null) ins = new MissionHandler(); return ins; } }

    public List<Quest> quests;

    static string FilePath { get { return Path.Combine(Application.persistentDataPath, "quests.json"); } }

    /// <summary>Reads the saved quests, or starts them afresh.</summary>
    public void Load()
    {
        quests = File.Exists(FilePath) ? JsonUtility.FromJson<MissionHandler>(File.ReadAllText(FilePath)).quests : new List<Quest>
        {
            new Quest { id = "UpgradeWeapon", target = 3 },
            new Quest { id = "IAPPurchase", target = 1 },
        };
    }

    public void UpgradeWeapon()
    {
        Progress("UpgradeWeapon");
    }

    public void OnCompleteIAPPurchase()
    {
        PlayerSave.Ins.ChargedFirstTime = true;
        Progress("IAPPurchase");
    }

    public List<Quest> GetPlayerQuest()
    {
        if (quests == null)
            Load();
        return quests;
    }

    void Progress(string id)
    {
        GetPlayerQuest().Find(q => q.id == id).progress++;
        File.WriteAllText(FilePath, JsonUtility.ToJson(this));
    }
}
