using System;

/// <summary>
/// One of the player's quests: what counts it on, how far it is, and whether its reward was taken.
/// </summary>
[Serializable]
public class Quest
{
    public string id;
    public int progress;
    public int target;
    public bool claimed;
}
