/// <summary>
/// A display text with {0}-style arguments, formatted when shown.
/// </summary>
public class LanString
{
    public string format;
    public string[] args;

    public LanString(string format, params string[] args)
    {
        this.format = format;
        this.args = args;
    }

    public override string ToString()
    {
        if (args == null || args.Length == 0)
        {
            return format;
        }
        return string.Format(format, (object[])args);
    }
}
