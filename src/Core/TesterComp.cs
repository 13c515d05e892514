using System;

/// <summary>
/// Debug and designer hooks for testing the game.
/// </summary>
public class TesterComp
{
    private static TesterComp ins;
    public static TesterComp Ins { get { if (ins == null) ins = new TesterComp(); return ins; } }

    public void AfterZombieGetHit(BaseZombie zombie)
    {
        throw new NotImplementedException();
    }

    public int ForceShowDialogDailyBonus(int currentDay, int lastLoginDay)
    {
        throw new NotImplementedException();
    }

    public int MakeQuickPlayLevel(int level)
    {
        throw new NotImplementedException();
    }

    public bool IsShowDesignerTooBox()
    {
        throw new NotImplementedException();
    }
}
