/*
 * A hideable on-screen debug text panel reached through a static instance. Log replaces the text,
 * AppendLine adds to it, and both make the panel visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZDebug : MonoBehaviour {
    private static ZDebug ins;
    public static ZDebug Ins { get { return ins; } }
    public Button btnClose;
    public Text text;
    bool needToShowDebug = true;
    private void Start()
    {
        // Ins stays null until this Start runs, and the panel then hides itself right away.
        ins = GetComponent<ZDebug>();
        btnClose.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
        gameObject.SetActive(false);
    }
    public void Log(string text)
    {
        gameObject.SetActive(true);
        this.text.text = text;
    }

    public void AppendLine(string text)
    {
        if(!needToShowDebug)
        {
            return;
        }
        gameObject.SetActive(true);
        this.text.text += "\n" + text;
    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }
}
