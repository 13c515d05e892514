/// <summary>
/// Debug and designer hooks for testing the game; off in normal play, where each hook changes nothing.
/// </summary>
public class TesterComp
{
    private static TesterComp ins;
    public static TesterComp Ins { get { if (ins == null) ins = new TesterComp(); return ins; } }

    /// <summary>Shows the world map's designer tool box (a tester's switch).</summary>
    public bool showDesignerToolBox;

    public void AfterZombieGetHit(BaseZombie zombie)
    {
    }

    public int ForceShowDialogDailyBonus(int currentDay, int lastLoginDay)
    {
        return currentDay;
    }

    public int MakeQuickPlayLevel(int level)
    {
        return level;
    }

    public bool IsShowDesignerTooBox()
    {
        return showDesignerToolBox;
    }
}
