/*
 * A weapon card in the shop that finds its named children to show the gun's name, icon, lock,
 * equipped and selected marks. Clicking it fires UI_Click_GunInShop with the index passed to
 * SetInfo.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A weapon card in the weapon shop: a click fires UI_Click_GunInShop with the card's index.
/// </summary>
public class GunInShop : MonoBehaviour
{
    private string gunName;

    public void SetSelected(bool selected)
    {
        Utils.FindDeepChild(transform, "Selected").gameObject.SetActive(selected);
    }

    public void SetInfo(string gunName, Sprite sprite, int idx, bool owned, bool equipped)
    {
        this.gunName = gunName;
        Utils.FindDeepChild(transform, "Name").GetComponent<CText>().SetText(gunName);
        Utils.FindDeepChild(transform, "Icon").GetComponent<Image>().sprite = sprite;
        // SetInfo clears the selection mark, so SetSelected(true) has to come after it for the
        // card to show as selected.
        SetSelected(false);
        SetStatus(owned, equipped);
        GetComponent<Button>().onClick.AddListener(() => EventManager.fire(Constants.ZCEvent.UI_Click_GunInShop.ToString(), idx));
    }

    public string GetGunName()
    {
        return gunName;
    }

    public void SetStatus(bool owned, bool equipped)
    {
        // Lock and Equipped are set independently, so a card passed owned false and equipped true
        // shows both marks.
        Utils.FindDeepChild(transform, "Lock").gameObject.SetActive(!owned);
        Utils.FindDeepChild(transform, "Equipped").gameObject.SetActive(equipped);
    }
}
