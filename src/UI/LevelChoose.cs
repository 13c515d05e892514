using System;
using UnityEngine;

/// <summary>
/// A level button on the world map.
/// </summary>
public class LevelChoose : MonoBehaviour
{
    public void Init(int level)
    {
        throw new NotImplementedException();
    }
}
