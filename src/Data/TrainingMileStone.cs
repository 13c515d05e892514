using System;

/// <summary>
/// One milestone of the player's training.
/// </summary>
[Serializable]
public class TrainingMileStone
{
}
