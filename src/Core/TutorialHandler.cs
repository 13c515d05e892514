/// <summary>
/// Tells whether the tutorial is running: until the first mission is finished.
/// </summary>
public class TutorialHandler
{
    private static TutorialHandler ins;
    public static TutorialHandler Ins { get { if (ins == null) ins = new TutorialHandler(); return ins; } }

    public bool IsTutorialAvailable()
    {
        return PlayerSave.Ins.GetListFinishedMissionIdx().Count == 0;
    }
}
