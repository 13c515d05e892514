/// <summary>
/// The boosts active in the current battle.
/// </summary>
public class Boosts
{
    private static Boosts ins;
    public static Boosts Ins { get { if (ins == null) ins = new Boosts(); return ins; } }

    public bool isInfinitedBullet;
    public bool isNoReload;
}
