using System;

/// <summary>
/// A dialog with a question and Yes / No buttons.
/// </summary>
public class DialogYesNo : Dialog
{
    private Action onYes;

    void Awake()
    {
        OnClick("btnYes", () =>
        {
            if (onYes != null)
                onYes();
            Close();
        });
        OnClick("btnNo", Close);
    }

    public void SetText(LanString text)
    {
        Show("Text", text.ToString());
    }

    public void SetYesAction(Action onYes)
    {
        this.onYes = onYes;
    }
}
