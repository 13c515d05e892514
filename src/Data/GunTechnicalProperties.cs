using System;

/// <summary>
/// A gun's stats: damage, accuracy, fire rate, recoil and reload time.
/// </summary>
[Serializable]
public class GunTechnicalProperties
{
    public float dmg;
    public float acc;
    public float fRate;
    public float reCoil;
    public float reloadTime;

    public GunTechnicalProperties()
    {
    }

    public GunTechnicalProperties(GunTechnicalProperties other)
    {
        dmg = other.dmg;
        acc = other.acc;
        fRate = other.fRate;
        reCoil = other.reCoil;
        reloadTime = other.reloadTime;
    }
}
