using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A text widget over a UI Text on the same object.
/// </summary>
public class CText : MonoBehaviour
{
    public void SetText(string text)
    {
        throw new NotImplementedException();
    }

    public void SetText(string text, bool localize)
    {
        throw new NotImplementedException();
    }

    public void SetText(LanString text)
    {
        throw new NotImplementedException();
    }

    public Text GetTextComp()
    {
        throw new NotImplementedException();
    }
}
