using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A text widget over a UI Text on the same object.
/// </summary>
public class CText : MonoBehaviour
{
    public void SetText(string text)
    {
        GetTextComp().text = text;
    }

    /// <summary>
    /// The flag asks for localisation; the game has one language, so the text is shown as it is.
    /// </summary>
    public void SetText(string text, bool localize)
    {
        SetText(text);
    }

    public void SetText(LanString text)
    {
        SetText(text.ToString());
    }

    public Text GetTextComp()
    {
        return GetComponent<Text>();
    }
}
