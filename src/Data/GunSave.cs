using System;

/// <summary>
/// A gun the player owns: equipped or not, its star level and its bullets.
/// </summary>
[Serializable]
public class GunSave
{
    public Constants.ZCWeapon weapon;
    public bool equipped;
    public int currentBullet;
    public int currentStarIdx;

    public GunSave()
    {
    }

    /// <summary>
    /// The last argument's meaning is not visible in its caller (the shop passes 1); it is not kept.
    /// </summary>
    public GunSave(Constants.ZCWeapon weapon, bool equipped, int currentStarIdx, int currentBullet, int clips)
    {
        this.weapon = weapon;
        this.equipped = equipped;
        this.currentStarIdx = currentStarIdx;
        this.currentBullet = currentBullet;
    }
}
