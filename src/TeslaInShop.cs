/*
 * Drives a shop tesla material's glow strength and color from one 0 to 1 value, and Start sets it
 * to full glow.
 */
using UnityEngine;

public class TeslaInShop : MonoBehaviour
{
    public Color glowColor;
    public Color noGlowColor; 
    public Transform containGlow;
    public Material materialTesla;
    
    void Start () {
        SetMaterialValue(1);
	}


    /// <summary>
    /// Maps value onto the configured glow range: with min 0.5 and max 2, a value of 0.25 gives
    /// 0.25 × 1.5 + 0.5 = 0.875. The color moves from noGlowColor to glowColor in the same
    /// proportion.
    /// </summary>
    private void SetMaterialValue(float value)
    {
        var range = Configurator.Ins.GetMaxGlowValue() - Configurator.Ins.GetMinGlowValue();
        materialTesla.SetFloat("_GlowStrength", value*range + Configurator.Ins.GetMinGlowValue());
        materialTesla.SetColor("_GlowColor", Color.Lerp(noGlowColor, glowColor, value)); 
    }

    /// <summary>
    /// Ramps the glow from 0.25 to 1 over one second, waits two seconds, ramps back over one
    /// second, then calls itself to repeat.
    /// </summary>
    private void AnimGlow()
    {
        LeanTween.value(0.25f, 1f, 1f).setOnUpdate(newGlowValue =>
        {
            SetMaterialValue(newGlowValue);
        }) .setOnComplete(() =>
         {
             LeanTween.value(1f, 0.25f, 1f).setOnUpdate(newGlowValue =>
             {
                 SetMaterialValue(newGlowValue);
             }).setDelay(2).setOnComplete(() =>
             {
                 AnimGlow();
             });
         }); 
    }
}
