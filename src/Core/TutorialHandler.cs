using System;

/// <summary>
/// Tells whether the tutorial is running.
/// </summary>
public class TutorialHandler
{
    private static TutorialHandler ins;
    public static TutorialHandler Ins { get { if (ins == null) ins = new TutorialHandler(); return ins; } }

    public bool IsTutorialAvailable()
    {
        throw new NotImplementedException();
    }
}
