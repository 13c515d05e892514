using System;
using System.Collections.Generic;
using UnityEngine.UI;
using static Constants;

/// <summary>
/// Equips a weapon in one of the two hands: each button shows the gun there (or Empty) and puts the weapon in its place.
/// </summary>
public class DialogEquipWeapon : Dialog
{
    private ZCWeapon weapon;
    private Action<object, object, object, object> onOk;

    void Awake()
    {
        OnClick("btnClose", Close);
        for (int i = 0; i < 2; i++)
        {
            int slot = i;
            OnClick("btnGun" + (slot + 1), () => Equip(slot));
        }
    }

    List<GunSave> Equipped()
    {
        return PlayerSave.Ins.GetListGuns().FindAll(gun => gun.equipped);
    }

    public void SetAboutToEquipGunName(ZCWeapon weapon)
    {
        this.weapon = weapon;
        Show("Text", "Equip " + Mapping.GetGunName(weapon) + " in place of:");
        List<GunSave> equipped = Equipped();
        for (int i = 0; i < 2; i++)
            Utils.FindDeepChild(transform, "btnGun" + (i + 1)).GetComponent<Text>().text = i < equipped.Count ? Mapping.GetGunName(equipped[i].weapon) : "Empty";
    }

    public void SetOkAction(Action<object, object, object, object> onOk)
    {
        this.onOk = onOk;
    }

    void Equip(int slot)
    {
        List<GunSave> equipped = Equipped();
        GunSave replaced = slot < equipped.Count ? equipped[slot] : null;
        if (replaced != null)
            replaced.equipped = false;
        // The save's gun order decides the hands, so the new gun takes the replaced one's place (else the last).
        List<GunSave> guns = PlayerSave.Ins.GetListGuns();
        GunSave gun = PlayerSave.Ins.GetPlayerWeapon(weapon);
        guns.Remove(gun);
        guns.Insert(replaced != null ? guns.IndexOf(replaced) : guns.Count, gun);
        gun.equipped = true;
        PlayerSave.Ins.Save();
        if (onOk != null)
            onOk(weapon, replaced == null ? ZCWeapon.None : replaced.weapon, slot, equipped.Count);
        Close();
    }
}
