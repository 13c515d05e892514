using System;

/// <summary>
/// One of the player's quests.
/// </summary>
[Serializable]
public class Quest
{
}
