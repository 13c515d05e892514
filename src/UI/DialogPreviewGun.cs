using UnityEngine;

/// <summary>
/// Shows a weapon's shop model with its name and description.
/// </summary>
public class DialogPreviewGun : Dialog
{
    void Awake()
    {
        OnClick("btnClose", Close);
    }

    public void SetGun(Constants.ZCWeapon weapon)
    {
        Show("Text", Mapping.GetGunName(weapon));
        Show("Desc", Configurator.Ins.GetWeaponConfig(weapon).description);
        GameObject model = Instantiate(ResourceLoader.Ins.Load<GameObject>("WeaponInShop/" + Mapping.GetWeaponSprite(weapon)));
        model.transform.SetParent(transform, false);
    }
}
