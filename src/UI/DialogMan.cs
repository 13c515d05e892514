/*
 * A lazily made singleton instantiates dialog prefabs loaded from "Dialogs/" plus a name and keeps
 * the dialogs in a list. Dialogs destroy themselves on Close, so destroyed entries stay in the
 * list until IsPopupActive prunes them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates the dialogs from their prefabs (Dialogs/&lt;class name&gt;) and shows the waiting screen.
/// </summary>
public class DialogMan
{
    private static DialogMan ins;
    public static DialogMan Ins { get { if (ins == null) ins = new DialogMan(); return ins; } }

    private readonly List<GameObject> dialogs = new List<GameObject>();
    private GameObject waiting;

    static GameObject Make(string name)
    {
        GameObject go = Object.Instantiate(ResourceLoader.Ins.Load<GameObject>("Dialogs/" + name, true));
        go.name = name;
        return go;
    }

    T Create<T>() where T : Component
    {
        // The prefab must be named like the class: Create<DialogOK>() loads "Dialogs/DialogOK".
        GameObject go = Make(typeof(T).Name);
        dialogs.Add(go);
        return go.GetComponent<T>();
    }

    public void ShowWaiting(bool show)
    {
        // The waiting screen is made once and reused, and it is kept out of the dialogs list, so
        // it never counts as a popup.
        if (waiting == null)
            waiting = Make("Waiting");
        waiting.SetActive(show);
    }

    public DialogYesNo CreateDialogYesNo() { return Create<DialogYesNo>(); }
    public DialogPreviewGun CreateDialogPreviewGun() { return Create<DialogPreviewGun>(); }
    public DialogEquipWeapon CreateDialogEquipWeapon() { return Create<DialogEquipWeapon>(); }
    public DialogDailyLogin CreateDialogDailyLogin() { return Create<DialogDailyLogin>(); }
    public DialogFirstTimeCharge CreateDialogFirstTimeCharge() { return Create<DialogFirstTimeCharge>(); }
    public DialogSaleOff CreateDialogSaleOff() { return Create<DialogSaleOff>(); }
    public DialogOK CreateOKDialog() { return Create<DialogOK>(); }
    public DialogConfirmBuy CreateDialogConfirmBuy() { return Create<DialogConfirmBuy>(); }

    /// <summary>Whether a dialog is open (the waiting screen aside).</summary>
    public bool IsPopupActive()
    {
        // Unity's == null is true for destroyed objects, so closed dialogs are dropped here.
        dialogs.RemoveAll(d => d == null);
        return dialogs.Count > 0;
    }
}
