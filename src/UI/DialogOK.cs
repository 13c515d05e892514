/// <summary>
/// A message with an OK button.
/// </summary>
public class DialogOK : Dialog
{
    void Awake()
    {
        OnClick("btnOK", Close);
    }

    public void SetText(string format, params string[] args)
    {
        Show("Text", new LanString(format, args).ToString());
    }
}
