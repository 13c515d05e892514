using System;

/// <summary>
/// The Nemesis boss zombie.
/// </summary>
public class Nemesis : BaseZombie
{
    public override Constants.ZCZombie GetZombieType()
    {
        throw new NotImplementedException();
    }

    protected override void PerformDeadAnim(HitInfo hitInfo)
    {
        throw new NotImplementedException();
    }

    public void HitByTesla()
    {
        throw new NotImplementedException();
    }
}
