/// <summary>
/// Enum values to resource paths, sprite names and display names.
/// </summary>
public static class Mapping
{
    public static string GetUpgradeResPathFrom(Constants.OutPostUpgradeID id)
    {
        return "BaseDefense/" + id;
    }

    /// <summary>
    /// The sprite (and shop model) name of a weapon is its enum name.
    /// </summary>
    public static string GetWeaponSprite(Constants.ZCWeapon weapon)
    {
        return weapon.ToString();
    }

    public static string GetGunName(Constants.ZCWeapon weapon)
    {
        return Utils.InsertSpaceBeettweenUpperOrNumber(weapon.ToString());
    }

    /// <summary>
    /// The Katana is the only melee weapon; every other weapon fires ammo.
    /// </summary>
    public static Constants.WeaponType GetWeaponType(Constants.ZCWeapon weapon)
    {
        return weapon == Constants.ZCWeapon.Katana ? Constants.WeaponType.Melee : Constants.WeaponType.Range;
    }

    public static string GetItemSpriteName(Constants.Item item)
    {
        return item.ToString();
    }
}
