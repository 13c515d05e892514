using UnityEngine;

/// <summary>
/// Screen glow effect on the main camera, tinted per weapon.
/// </summary>
public class AlphaGlowScreenFx : MonoBehaviour
{
    public Color glowColorMultiplier;
}
