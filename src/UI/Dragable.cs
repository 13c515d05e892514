using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Reports the drags on its object by their movement.
/// </summary>
public class Dragable : MonoBehaviour, IDragHandler
{
    private Action<Vector2> onDrag;

    public void SetActionOnDrag(Action<Vector2> onDrag)
    {
        this.onDrag = onDrag;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null)
            onDrag(eventData.delta);
    }
}
