using System;
using UnityEngine;

/// <summary>
/// The game controller in the Menu scene, kept across scenes.
/// </summary>
public class Controller : MonoBehaviour
{
    public static Controller Ins;

    public bool showedFirstTimeChargePromotion;
    public bool showedPopupTeslaSale;

    void Awake()
    {
        Ins = this;
    }

    public bool CanPerformSlowMo(BaseZombie zombie, HitInfo hitInfo)
    {
        throw new NotImplementedException();
    }

    public void PerformSlowMo(BaseZombie zombie, HitInfo hitInfo, Action onDone)
    {
        throw new NotImplementedException();
    }

    public void DrawZombieHitBlood(Vector3 point)
    {
        throw new NotImplementedException();
    }

    public Player GetPlayer()
    {
        throw new NotImplementedException();
    }

    public int GetUsingGunAvailableBullets()
    {
        throw new NotImplementedException();
    }

    public int ReloadPlayerGun(Constants.ZCWeapon weapon, int missingBullets)
    {
        throw new NotImplementedException();
    }

    public void SchedulePlayerSave()
    {
        throw new NotImplementedException();
    }

    public void SetChooseMap(MapDataParser.Map map)
    {
        throw new NotImplementedException();
    }

    public void SetChooseMapLevel(int level)
    {
        throw new NotImplementedException();
    }

    public GunTechnicalProperties CreatePlayerGunProperties(GunConfigurator gunCfg)
    {
        throw new NotImplementedException();
    }

    public RectTransform getCanvasRect()
    {
        throw new NotImplementedException();
    }

    public void AddMoney()
    {
        throw new NotImplementedException();
    }

    public bool IsTeslaSaleAvailable()
    {
        throw new NotImplementedException();
    }

    public bool CanPopupTeslaSale()
    {
        throw new NotImplementedException();
    }

    public void UpdateRemoteData()
    {
        throw new NotImplementedException();
    }
}
