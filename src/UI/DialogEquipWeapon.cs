using System;
using UnityEngine;

/// <summary>
/// Asks where to equip a weapon.
/// </summary>
public class DialogEquipWeapon : MonoBehaviour
{
    public void SetAboutToEquipGunName(Constants.ZCWeapon weapon)
    {
        throw new NotImplementedException();
    }

    public void SetOkAction(Action<object, object, object, object> onOk)
    {
        throw new NotImplementedException();
    }
}
