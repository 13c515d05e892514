using System;

/// <summary>
/// A slot of the outpost that holds one upgrade (a wall or a turret).
/// </summary>
[Serializable]
public class M_Slot
{
    public string slotName;
    public Constants.M_SlotUpgradeType upgradeType;
    public int uniqueID;
}
