using System;
using UnityEngine;

/// <summary>
/// A dialog with a question and Yes / No buttons.
/// </summary>
public class DialogYesNo : MonoBehaviour
{
    public void SetText(LanString text)
    {
        throw new NotImplementedException();
    }

    public void SetYesAction(Action onYes)
    {
        throw new NotImplementedException();
    }
}
