using UnityEngine;

/// <summary>
/// The first purchase promotion dialog.
/// </summary>
public class DialogFirstTimeCharge : MonoBehaviour
{
}
