/// <summary>
/// The boosts active in the current battle, from the player's boosts.
/// </summary>
public class Boosts
{
    private static Boosts ins;
    public static Boosts Ins { get { if (ins == null) ins = new Boosts(); return ins; } }

    public bool isInfinitedBullet { get { return PlayerSave.Ins.IsInfiniteBullet(); } }
    public bool isNoReload { get { return PlayerSave.Ins.IsNoReload(); } }
}
