using System;
using UnityEngine;

/// <summary>
/// The weapon shop's buy / equip / upgrade button and its states.
/// </summary>
public class BtnEquip : MonoBehaviour
{
    public void SetAction(Action action)
    {
        throw new NotImplementedException();
    }

    public void SetLock(int rankRequire)
    {
        throw new NotImplementedException();
    }

    public void SetBuyNow(int gold)
    {
        throw new NotImplementedException();
    }

    public void SetBuy(int dollar)
    {
        throw new NotImplementedException();
    }

    public void SetEquipped()
    {
        throw new NotImplementedException();
    }

    public void SetEquip()
    {
        throw new NotImplementedException();
    }

    public void SetMax()
    {
        throw new NotImplementedException();
    }

    public void SetUpgrade(int dollar)
    {
        throw new NotImplementedException();
    }
}
