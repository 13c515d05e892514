using UnityEngine;

/// <summary>
/// The game controller in the Menu scene, kept across scenes.
/// </summary>
public partial class Controller : MonoBehaviour
{
    public static Controller Ins;

    public bool showedFirstTimeChargePromotion;
    public bool showedPopupTeslaSale;

    private bool saveScheduled;

    void Awake()
    {
        if (Ins != null && Ins != this)
        {
            Destroy(gameObject);
            return;
        }
        Ins = this;
        DontDestroyOnLoad(gameObject);
        Configurator.Load();
        PlayerSave.Load();
        InitMenus();
        InitMissions();
        InitBaseDefense();
    }

    /// <summary>
    /// Saves once on the next frame, however many changes ask for it before then.
    /// </summary>
    public void SchedulePlayerSave()
    {
        if (saveScheduled)
            return;
        saveScheduled = true;
        Invoker.invokeLaterFrame(() =>
        {
            saveScheduled = false;
            PlayerSave.Ins.Save();
        });
    }
}
