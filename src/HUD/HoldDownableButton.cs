using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A button that acts while held down and when released.
/// </summary>
public class HoldDownableButton : MonoBehaviour, IPointerUpHandler
{
    public void AddHoldDownAction(Action action)
    {
        throw new NotImplementedException();
    }

    public void AddReleaseAction(Action action)
    {
        throw new NotImplementedException();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        throw new NotImplementedException();
    }
}
