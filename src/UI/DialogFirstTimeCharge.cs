using static Constants;

/// <summary>
/// The first purchase promotion dialog: Go opens the store's cash tab.
/// </summary>
public class DialogFirstTimeCharge : Dialog
{
    void Awake()
    {
        Controller.Ins.showedFirstTimeChargePromotion = true;
        OnClick("btnClose", Close);
        OnClick("btnGo", () =>
        {
            EventManager.fire(ZCEvent.UI_ToStoreScene.ToString(), "cash");
            Close();
        });
    }
}
