using System;
using UnityEngine;

/// <summary>
/// A boost entry in the store.
/// </summary>
public class StoreBoost : MonoBehaviour
{
    public void SetBoost(Constants.BoostItem boost)
    {
        throw new NotImplementedException();
    }
}
