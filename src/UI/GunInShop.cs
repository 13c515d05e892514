using System;
using UnityEngine;

/// <summary>
/// A weapon card in the weapon shop.
/// </summary>
public class GunInShop : MonoBehaviour
{
    public void SetSelected(bool selected)
    {
        throw new NotImplementedException();
    }

    public void SetInfo(string gunName, Sprite sprite, int idx, bool owned, bool equipped)
    {
        throw new NotImplementedException();
    }

    public string GetGunName()
    {
        throw new NotImplementedException();
    }

    public void SetStatus(bool owned, bool equipped)
    {
        throw new NotImplementedException();
    }
}
