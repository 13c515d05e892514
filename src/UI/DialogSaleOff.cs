/*
 * Buys the Tesla through in-app billing. Buy sets the failure and success handlers on the shared
 * IAP instance before it starts the purchase, and shows the waiting indicator only when
 * InitIAPBeforeAction returns true; both handlers hide it again. Success adds the Tesla to the
 * saved guns, tells the mission handler, schedules a save, fires OnboughtSaleOffTesla and closes
 * the dialog.
 */
using static Constants;

/// <summary>
/// The Tesla sale dialog: Buy pays through the billing; once paid the Tesla is the player's.
/// </summary>
public class DialogSaleOff : Dialog
{
    public const string ProductID = "sale_off_tesla";

    void Awake()
    {
        OnClick("btnClose", Close);
        OnClick("btnBuy", Buy);
    }

    void Buy()
    {
        IAP.Ins.setOnPurchasedFailed(reason =>
        {
            DialogMan.Ins.ShowWaiting(false);
            // Every failure reason leads to the same charge-error dialog, with an empty message.
            GameUtils.Ins.ShowDialogChargeError(string.Empty);
        });
        IAP.Ins.setOnPurchasedSuccess(product =>
        {
            DialogMan.Ins.ShowWaiting(false);
            GunConfigurator cfg = Configurator.Ins.GetWeaponConfig(ZCWeapon.Tesla);
            PlayerSave.Ins.GetListGuns().Add(new GunSave(ZCWeapon.Tesla, false, 0, cfg.maxBullet, 1));
            MissionHandler.Ins.OnCompleteIAPPurchase();
            Controller.Ins.SchedulePlayerSave();
            EventManager.fire(ZCEvent.OnboughtSaleOffTesla.ToString());
            Close();
        });
        if (GameUtils.Ins.InitIAPBeforeAction(() => IAP.Ins.BuyProduct(ProductID)))
            DialogMan.Ins.ShowWaiting(true);
    }
}
