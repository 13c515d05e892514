using System;
using UnityEngine;

/// <summary>
/// Asks to confirm buying an item or a boost.
/// </summary>
public class DialogConfirmBuy : MonoBehaviour
{
    public void SetInfo(ItemInfo item)
    {
        throw new NotImplementedException();
    }

    public void SetInfo(Constants.BoostItem boost)
    {
        throw new NotImplementedException();
    }
}
