using System;
using UnityEngine;

/// <summary>
/// Shows a preview of a weapon.
/// </summary>
public class DialogPreviewGun : MonoBehaviour
{
    public void SetGun(Constants.ZCWeapon weapon)
    {
        throw new NotImplementedException();
    }
}
