using System;

/// <summary>
/// An upgrade the player owns in a slot of an outpost, its level and whether it is in use.
/// </summary>
[Serializable]
public class PlayerOutPostUpgrade
{
    public int outPostID;
    public Constants.OutPostUpgradeID upgradeID;
    public int slotID;
    public bool activated;
    public int startIdx;

    public PlayerOutPostUpgrade()
    {
    }

    public PlayerOutPostUpgrade(int outPostID, int slotID, Constants.OutPostUpgradeID upgradeID, bool activated)
    {
        this.outPostID = outPostID;
        this.slotID = slotID;
        this.upgradeID = upgradeID;
        this.activated = activated;
    }
}
