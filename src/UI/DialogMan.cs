using System;

/// <summary>
/// Creates the dialogs and shows the waiting screen.
/// </summary>
public class DialogMan
{
    private static DialogMan ins;
    public static DialogMan Ins { get { if (ins == null) ins = new DialogMan(); return ins; } }

    public void ShowWaiting(bool show)
    {
        throw new NotImplementedException();
    }

    public DialogYesNo CreateDialogYesNo()
    {
        throw new NotImplementedException();
    }

    public DialogPreviewGun CreateDialogPreviewGun()
    {
        throw new NotImplementedException();
    }

    public DialogEquipWeapon CreateDialogEquipWeapon()
    {
        throw new NotImplementedException();
    }

    public DialogDailyLogin CreateDialogDailyLogin()
    {
        throw new NotImplementedException();
    }

    public DialogFirstTimeCharge CreateDialogFirstTimeCharge()
    {
        throw new NotImplementedException();
    }

    public DialogSaleOff CreateDialogSaleOff()
    {
        throw new NotImplementedException();
    }

    public DialogOK CreateOKDialog()
    {
        throw new NotImplementedException();
    }

    public DialogConfirmBuy CreateDialogConfirmBuy()
    {
        throw new NotImplementedException();
    }

    public bool IsPopupActive()
    {
        throw new NotImplementedException();
    }
}
