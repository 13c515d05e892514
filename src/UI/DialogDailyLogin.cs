using UnityEngine;

/// <summary>
/// The daily login bonus dialog.
/// </summary>
public class DialogDailyLogin : MonoBehaviour
{
}
