using UnityEngine;

/// <summary>
/// A boost entry in the store: its name, what a purchase gives and its price (its button is set in the scene).
/// </summary>
public class StoreBoost : MonoBehaviour
{
    public void SetBoost(Constants.BoostItem boost)
    {
        BoostItemInfo info = Configurator.Ins.GetListBoostItemInfo().Find(b => b.name == boost);
        Utils.FindDeepChild(transform, "Name").GetComponent<CText>().SetText(Utils.InsertSpaceBeettweenUpperOrNumber(boost.ToString()) + " x" + info.amount);
        Utils.FindDeepChild(transform, "Price").GetComponent<CText>().SetText(info.goldPrice.ToString());
    }
}
