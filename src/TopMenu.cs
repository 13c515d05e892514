/*
 * Keeps the menu bar at the top: it shows dollars, gold and rank, and turns its buttons into
 * events, Tapjoy calls or store navigation.
 */
using static Constants;
using UnityEngine;
using UnityEngine.UI;

public class TopMenu : MonoBehaviour
{
    public CText txtDollar;
    public CText txtGold;
    public CText txtRank;

    public Button btnBack;
    public Button btnSetting;
    public Button btnFreeGold;
    public Button btnRank;
    public Button btnPlusDollar;
    public Button btnPlusGold;

    private static TopMenu ins;

    public static TopMenu Ins {
        get { return ins; }
    }

    private void Awake()
    {
        // The static instance lets other scripts call UpdateView after the balance changes.
        ins = GetComponent<TopMenu>();
        btnBack.onClick.AddListener(() => { EventManager.fire(ZCEvent.UI_Click_TopMenuBack.ToString(), null); });

        btnSetting.onClick.AddListener(() =>
        {
            EventManager.fire(ZCEvent.OnPressSetting.ToString());
        });

        btnFreeGold.onClick.AddListener(() =>
        {
            // The waiting indicator stays up until Tapjoy's callback returns, whether it succeeded
            // or failed.
            DialogMan.Ins.ShowWaiting(true); 
            TapjoyHandler.Ins.OnUserTapFreeGold(error =>
            {
                DialogMan.Ins.ShowWaiting(false);
                GameUtils.Ins.HandleTapjoyCallBack(error);
            });
        });

        // Each plus button fires the event that opens the store, passing the tab to show.
        btnPlusDollar.onClick.AddListener(() => { EventManager.fire(ZCEvent.UI_ToStoreScene.ToString(), "cash"); });
        btnPlusGold.onClick.AddListener(() => { EventManager.fire(ZCEvent.UI_ToStoreScene.ToString(), "gold"); });

        // Turns the free-gold button on or off whenever a reward video becomes available or stops
        // being available.
        EventManager.registerIfNotRegister(ZCEvent.RewardVideoAvailable.ToString(), available =>
        {
            btnFreeGold.interactable = (bool) available;
        });
    }

    /// <summary>
    /// Both start at 0, so the first UpdateView animates the balances up from zero.
    /// </summary>
    private int previousGold;
    private int previousDollar;

    public void UpdateView()
    {
        // A balance animates from its last shown value only when it has changed; the rank text is
        // rewritten on every call.
        if (previousGold != PlayerSave.Ins.GetGold()) Fx.SetValue(txtGold, PlayerSave.Ins.GetGold(), 1, previousGold);
        if (previousDollar != PlayerSave.Ins.GetDollar()) Fx.SetValue(txtDollar, PlayerSave.Ins.GetDollar(), 1, previousDollar);
        txtRank.SetText(new LanString("Rank {0}", $"{PlayerSave.Ins.GetRank()}"));

        previousDollar = PlayerSave.Ins.GetDollar();
        previousGold = PlayerSave.Ins.GetGold();
    }

    private void Start()
    {
        UpdateView();
    }
}
