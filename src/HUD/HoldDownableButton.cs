using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A button that acts when pressed down and again when released, so a held finger keeps firing.
/// </summary>
public class HoldDownableButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Action holdDownActions;
    private Action releaseActions;

    public void AddHoldDownAction(Action action)
    {
        holdDownActions += action;
    }

    public void AddReleaseAction(Action action)
    {
        releaseActions += action;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (holdDownActions != null)
        {
            holdDownActions();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (releaseActions != null)
        {
            releaseActions();
        }
    }
}
