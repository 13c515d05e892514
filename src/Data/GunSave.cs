using System;

/// <summary>
/// A gun the player owns: equipped or not, its star level and its bullets.
/// </summary>
[Serializable]
public class GunSave
{
    public bool equipped;
    public int currentBullet;
    public int currentStarIdx;

    public GunSave(Constants.ZCWeapon weapon, bool equipped, int currentStarIdx, int currentBullet, int clips)
    {
        throw new NotImplementedException();
    }
}
