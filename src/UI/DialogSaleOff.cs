using UnityEngine;

/// <summary>
/// The Tesla sale dialog.
/// </summary>
public class DialogSaleOff : MonoBehaviour
{
}
