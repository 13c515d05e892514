using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Constants;

/// <summary>
/// The Controller's menu part: one menu screen shown at a time, the one-second tick, the Tesla sale.
/// </summary>
public partial class Controller
{
    static readonly string[] menuScreens = { "WorldMap", "WeaponShop", "Store", "MainBase", "Massacre" };

    // Static handlers: registering them again (a new Controller, the Menu loaded again) adds nothing.
    void InitMenus()
    {
        EventManager.registerIfNotRegister(ZCEvent.UI_Click_WeaponShop.ToString(), data => Ins.ShowScreen("WeaponShop"));
        EventManager.registerIfNotRegister(ZCEvent.UI_ToMainBase.ToString(), data => Ins.ShowScreen("MainBase"));
        EventManager.registerIfNotRegister(ZCEvent.UI_Click_TopMenuBack.ToString(), data => Ins.ShowScreen("WorldMap"));
        EventManager.registerIfNotRegister(ZCEvent.UI_ToStoreScene.ToString(), ToStore);
        if (PlayerSave.Ins.TimeStartToSaleOffTesla == 0)
        {
            PlayerSave.Ins.TimeStartToSaleOffTesla = Utils.GetSecondSineEpoch();
            PlayerSave.Ins.Save();
        }
        Invoke("OneSecond", 1);
    }

    static void ToStore(object tab)
    {
        GameObject store = Ins.ShowScreen("Store");
        StoreScene storeScene = store == null ? null : store.GetComponent<StoreScene>();
        if (storeScene != null)
            storeScene.ToStore((string)tab);
    }

    /// <summary>Shows the named menu screen of the loaded scene and hides the others; the top menu's back
    /// button shows away from the world map.</summary>
    public GameObject ShowScreen(string screen)
    {
        GameObject shown = null;
        foreach (GameObject go in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            if (Array.IndexOf(menuScreens, go.name) < 0)
                continue;
            go.SetActive(go.name == screen);
            if (go.name == screen)
                shown = go;
        }
        if (TopMenu.Ins != null)
            TopMenu.Ins.btnBack.gameObject.SetActive(screen != "WorldMap");
        return shown;
    }

    void OneSecond()
    {
        EventManager.fire(ZCEvent.OnOneSecond.ToString());
        if (TopMenu.Ins != null)
            TopMenu.Ins.UpdateView();
        Invoke("OneSecond", 1);
    }

    public bool IsTeslaSaleAvailable()
    {
        return PlayerSave.Ins.GetPlayerWeapon(ZCWeapon.Tesla) == null
            && Utils.GetSecondSineEpoch() - PlayerSave.Ins.TimeStartToSaleOffTesla < Configurator.Ins.GetMaxSaleOffTeslaTimeInSeconds();
    }

    public bool CanPopupTeslaSale()
    {
        return !showedPopupTeslaSale && IsTeslaSaleAvailable();
    }

    /// <summary>The designer tool box's money button.</summary>
    public void AddMoney()
    {
        PlayerSave.Ins.AddGold(10000);
        PlayerSave.Ins.AddDollar(10000);
        PlayerSave.Ins.Save();
        TopMenu.Ins.UpdateView();
    }

    /// <summary>No remote settings service is reached here, so there is nothing to apply.</summary>
    public void UpdateRemoteData()
    {
    }
}
