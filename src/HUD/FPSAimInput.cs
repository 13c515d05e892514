using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns touch drags on the battle screen into aiming: the drag turns the aim target (the player's view).
/// </summary>
public class FPSAimInput : MonoBehaviour, IDragHandler
{
    public static FPSAimInput Ins;

    public Transform aimTarget;
    public float sensitivity = 0.1f;
    private bool inputEnabled = true;

    void Awake()
    {
        Ins = this;
    }

    public void Enable(bool enable)
    {
        inputEnabled = enable;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (inputEnabled)
        {
            aimTarget.Rotate(new Vector3(-eventData.delta.y, eventData.delta.x, 0) * sensitivity);
        }
    }
}
