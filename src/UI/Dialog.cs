using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A dialog made from its prefab by DialogMan: wires its named buttons and texts, and closes.
/// </summary>
public class Dialog : MonoBehaviour
{
    protected void OnClick(string button, Action action)
    {
        Utils.FindDeepChild(transform, button).GetComponent<Button>().onClick.AddListener(() => action());
    }

    protected void Show(string child, string text)
    {
        Utils.FindDeepChild(transform, child).GetComponent<CText>().SetText(text);
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
