using System;
using UnityEngine;

/// <summary>
/// Reports drags on its object.
/// </summary>
public class Dragable : MonoBehaviour
{
    public void SetActionOnDrag(Action<Vector2> onDrag)
    {
        throw new NotImplementedException();
    }
}
