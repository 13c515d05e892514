/*
 * Drives the in-game touch HUD: buttons, ammo and health readouts, crosshair, screen effects and
 * mission or wave banners. Gameplay code hands in callbacks through the setter methods, and Start
 * wires them to the fire, reload, change-weapon, aim and grenade-launch buttons. Pause, grenade,
 * medkit and ammo purchase instead fire EventManager events. Awake caches child images, publishes
 * the singleton and registers event handlers, and OnDestroy removes the same handlers. Ammo
 * display always funnels through OnGunReloaded into UpdateAmmoInfo. Timed effects are scheduled
 * with Invoker and LeanTween.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IngameHUD : MonoBehaviour
{

    /// <summary>
    /// Blocking overlay for the right-corner controls. It is active while that input is disabled,
    /// as set by EnableInputRightCorner.
    /// </summary>
    public Button rightCornerBlock;
    public Transform txtMissionInfo;
    public Transform bloodyCamera;
    public HoldDownableButton btnFire;
    public HoldDownableButton btnReload;
    public HoldDownableButton btnChangeWeapon;
    public Button btnAim;
    public Button btnGrenade;
    public Button btnGrenadeLaunch;
    public Button btnMedkit;
    public Button btnBuyAmmo;
    public Button btnPause;
    /// <summary>
    /// Overlay shown while EnableInput(false) is in effect.
    /// </summary>
    public GameObject lockHUD;
    public Slider hpSlider;
    public Slider armorSlider;
    public CText txtGrenade;
    public CText txtMedkit;
    public CText txtAmmo1;
    public CText txtAmmo2;
    public Image imgGunIcon;
    public Image imgInf;
    public Transform HPAndArmor;
    public Transform trainingLife;
    public Transform topGunIcon;

    public CText outOfAmmo;

    /// <summary>
    /// Gameplay callbacks installed through the setter methods. The button handlers in Start check
    /// each one for null before calling it, so an unset action makes its button do nothing.
    /// </summary>
    private System.Action actionPressFire; 
    private System.Action actionReleaseFire;  
    private System.Action actionPressReload; 
    private System.Action actionChangeWeapon;
    private System.Action actionWhenTouchAim;
    private System.Action actionWhenGrenadeLaunched;

    private Image imgFlare;
    private Image imgBlood;

    private Image crLeft;
    private Image crRight;
    private Image crTop;
    private Image crBottom;
    private Transform fxContainer;

    /// <summary>
    /// Countdown display on the grenade-launch button. It is cached in Awake and driven by
    /// CountDownGrenadeLaucher.
    /// </summary>
    private RadialFill radialFillForGrenadeLaunchButton;

    /// <summary>
    /// Set in Awake, so Ins returns null until this component has awoken.
    /// </summary>
    private static IngameHUD ins;
    public static IngameHUD Ins
    {
        get
        {
            return ins;
        }
    }

    void Awake()
    {
        ins = GetComponent<IngameHUD>();

        fxContainer = Utils.FindDeepChild( transform, "Fx");

        imgFlare = transform.Find("Fx/Flare").GetComponent<Image>();
        imgBlood = transform.Find("Fx/Blood").GetComponent<Image>();

        imgFlare.gameObject.SetActive(false);
        imgBlood.gameObject.SetActive(false);


        crLeft = transform.Find("CrossHair/Left").GetComponent<Image>();
        crRight = transform.Find("CrossHair/Right").GetComponent<Image>();
        crTop = transform.Find("CrossHair/Top").GetComponent<Image>();
        crBottom = transform.Find("CrossHair/Bottom").GetComponent<Image>();

        // Places each arm exactly the minimum distance from the centre, which is the same layout
        // SetCrossHairPrecision(0) produces.
        crLeft.rectTransform.anchoredPosition = new Vector2(-Constants.minDistanceBeetweenCrossHaire, 0);
        crRight.rectTransform.anchoredPosition = new Vector2(Constants.minDistanceBeetweenCrossHaire, 0);
        crTop.rectTransform.anchoredPosition = new Vector2(0, Constants.minDistanceBeetweenCrossHaire);
        crBottom.rectTransform.anchoredPosition = new Vector2(0, -Constants.minDistanceBeetweenCrossHaire);

        // register observers

        EventManager.registerIfNotRegister(Constants.ZCEvent.EndWave.ToString(), OnEndWave);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnMissionSuccess.ToString(), OnEndMission);

        EventManager.registerIfNotRegister(Constants.ZCEvent.NemesisSpawned.ToString(), OnNemesisSpawned);
        EventManager.registerIfNotRegister(Constants.ZCEvent.Nemesis_CameraManFlewedBack.ToString(), OnCameramenFlewedBack);

        EventManager.registerIfNotRegister(Constants.ZCEvent.UpdateAmmo.ToString(), OnUpdateAmmo);
        EventManager.registerIfNotRegister(Constants.ZCEvent.UpdateGunFireFx.ToString(), OnUpdateGunFireFx);
        // The back button leaves straight for the Menu scene without firing any event.
        transform.Find("btnBack").GetComponent<Button>().onClick.AddListener(() => {
            SceneManager.LoadScene("Menu");
        });
        btnPause.onClick.AddListener(() => { EventManager.fire(Constants.ZCEvent.OnPressPause.ToString()); } );

        EventManager.registerIfNotRegister(Constants.ZCEvent.ResourceLoaded.ToString(), OnResourceLoaded);
        EventManager.registerIfNotRegister( Constants.ZCEvent.OnGunReloaded.ToString(), OnGunReloaded);
        EventManager.registerIfNotRegister(Constants.ZCEvent.BulletHitHead.ToString(), OnBulletHitHead);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OutOfAmmo.ToString(), OnOutOfAmmo);
        EventManager.registerIfNotRegister(Constants.ZCEvent.AmmoSufficent.ToString(), OnAmmoSufficient);

        radialFillForGrenadeLaunchButton = btnGrenadeLaunch.GetComponent<RadialFill>();
    }

    /// <summary>
    /// Only the flare is drawn; the weapon passed in is not used.
    /// </summary>
    private void OnUpdateGunFireFx(object obj)
    {
        DrawFlare();
    }

    /// <summary>
    /// Forwards to OnGunReloaded, so the UpdateAmmo payload must be a BaseGun, just like the
    /// payload of OnGunReloaded.
    /// </summary>
    private void OnUpdateAmmo(object obj)
    {
        OnGunReloaded(obj);
    }

    /// <summary>
    /// Paired with OnNemesisSpawned. Input disabled when the nemesis spawns is restored only by
    /// this event.
    /// </summary>
    void OnCameramenFlewedBack(object obj)
    {
        EnableInput(true);
    }

    void OnNemesisSpawned(object obj)
    {
        EnableInput(false);
    }

    void OnAmmoSufficient(object obj)
    {
        ShowOutOfAmmo(false);
    }

    /// <summary>
    /// Spawns a headshot badge under the HUD 209 units above the anchor and makes it bounce. Its
    /// alpha is tweened from 0.5 to 1 over 0.3 s, then from 1 to 0 over 1 s, after which the badge
    /// is destroyed.
    /// </summary>
    public void OnBulletHitHead(object obj)
    {
        Image skull = ((GameObject)Instantiate( ResourceLoader.Ins.Load<UnityEngine.Object>("Fx/HeadShot"))).GetComponent<Image>();
        skull.transform.SetParent(ins.transform);
        skull.rectTransform.anchoredPosition3D = new Vector3(0, 209, 0);
        Fx.SetBounce(skull.gameObject);

        // Both tweens share this captured colour. They rewrite only its alpha, so the prefab's RGB
        // is kept.
        Color originColor = new Color(skull.color.r, skull.color.g, skull.color.b);

        LeanTween.value(0.5f, 1f, 0.3f).setOnUpdate((float v) => {
            originColor.a = v;
            skull.color = originColor;

        }).setOnComplete(() => {
           
            LeanTween.value(1f, 0f, 1f).setOnUpdate((float alpha) => {
                originColor.a = alpha;
                skull.color = originColor;
            }).setOnComplete(() => {
                Destroy(skull.gameObject);
            });
        });
    }

    internal void EnableInputRightCorner(bool enable)
    {
        rightCornerBlock.gameObject.SetActive( !enable);
    }

    /// <summary>
    /// The radial fill on the grenade-launch button does the actual countdown from sec toward
    /// maxSec.
    /// </summary>
    public void CountDownGrenadeLaucher(float sec, float maxSec)
    {
        radialFillForGrenadeLaunchButton.CountDown(sec, maxSec);
    }

    /// <summary>
    /// Switches off every toggle under List, then switches on the first remainTraingLife of them in
    /// child order. With the default 3 and five toggles, toggles 0–2 end up on and 3–4 off.
    /// </summary>
    internal void SetTrainingLife(int remainTraingLife = 3)
    {
        Transform list = Utils.FindDeepChild(trainingLife, "List");
        List<Toggle> lifeToggles = new List<Toggle>();
        foreach (Transform t in list)
        {
            Toggle tog = t.GetComponent<Toggle>();
            tog.isOn = false;
            lifeToggles.Add(tog);
        }

        for( int i =0; i< remainTraingLife; i++)
        {
            lifeToggles[i].isOn = true;
        }
    }

    /// <summary>
    /// Builds the banner as "Mission Failed", adding a newline and the extra text when one is
    /// given. It also shows the bloody-camera overlay and locks input.
    /// </summary>
    internal void ShowMissionFailed(string additionText = "")
    {
        string txt = "Mission Failed";
        if( additionText != string.Empty)
        {
            txt = txt + "\n " + additionText;
        }
        txtMissionInfo.gameObject.SetActive(true);
        bloodyCamera.gameObject.SetActive(true);
        CText txt_missionInfo = Utils.FindDeepChild(txtMissionInfo, "CText").GetComponent<CText>();
        txt_missionInfo.SetText( txt, true);
        EnableInput(false);
    }

    /// <summary>
    /// The magazine count comes from the live weapon, and the second figure comes from the saved
    /// gun's currentBullet. Melee weapons report -1 for both, which hides both labels.
    /// </summary>
    void OnGunReloaded(object obj)
    {
        BaseGun weapon = obj as BaseGun;
        GunSave gun = PlayerSave.Ins.GetPlayerWeapon(weapon.GetWeaponName());

        int remainBullet = weapon.RemainBullet();
        int maxBullet = gun.currentBullet;
        if ( Mapping.GetWeaponType(weapon.GetWeaponName()) == Constants.WeaponType.Melee)
        {
            remainBullet = -1;
            maxBullet = -1;
        }
        UpdateAmmoInfo(remainBullet, maxBullet);
    }

    /// <summary>
    /// A value of -1 hides its label. For example, remain 12 and max 60 show "12/" and "60". With
    /// the infinite-bullet boost on, the infinity image is shown instead and txtAmmo2 keeps its
    /// previous text.
    /// </summary>
    void UpdateAmmoInfo(int remainBullet, int maxBullet)
    {
        if (remainBullet == -1)
        {
            txtAmmo1.gameObject.SetActive(false);
        }
        else
        {
            txtAmmo1.gameObject.SetActive(true);
        }

        if (maxBullet == -1)
        {
            txtAmmo2.gameObject.SetActive(false);
        }
        else
        {
            txtAmmo2.gameObject.SetActive(true);
        }

        // Reset on every call, so the infinity image appears only while the boost is active.
        imgInf.gameObject.SetActive(false);

        txtAmmo1.SetText( remainBullet + "/", false);

        if( Boosts.Ins.isInfinitedBullet)
        {
            imgInf.gameObject.SetActive(true);
        }
        else
        {
            txtAmmo2.SetText(maxBullet+ string.Empty, false);
        }
    }

    /// <summary>
    /// Updates only the second ammo label. It is skipped under the infinite-bullet boost, so the
    /// infinity display is not overwritten by a number.
    /// </summary>
    internal void UpdateGunCurrentAmmo(int currentBullet)
    {
        if (Boosts.Ins.isInfinitedBullet)
        {
            return;
        }
        txtAmmo2.SetText(currentBullet + string.Empty, false);
    }

    /// <summary>
    /// Unregisters exactly the handlers Awake registered, so EventManager no longer calls into a
    /// destroyed HUD.
    /// </summary>
    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.ResourceLoaded.ToString(), OnResourceLoaded);
        EventManager.removeListener(Constants.ZCEvent.OnMissionSuccess.ToString(), OnEndMission);
        EventManager.removeListener(Constants.ZCEvent.EndWave.ToString(), OnEndWave);
        EventManager.removeListener(Constants.ZCEvent.OnGunReloaded.ToString(), OnGunReloaded);
        EventManager.removeListener(Constants.ZCEvent.BulletHitHead.ToString(), OnBulletHitHead);
        EventManager.removeListener(Constants.ZCEvent.OutOfAmmo.ToString(), OnOutOfAmmo);
        EventManager.removeListener(Constants.ZCEvent.AmmoSufficent.ToString(), OnAmmoSufficient);
        EventManager.removeListener(Constants.ZCEvent.NemesisSpawned.ToString(), OnNemesisSpawned);
        EventManager.removeListener(Constants.ZCEvent.Nemesis_CameraManFlewedBack.ToString(), OnCameramenFlewedBack);
        EventManager.removeListener(Constants.ZCEvent.UpdateAmmo.ToString(), OnUpdateAmmo);
        EventManager.removeListener(Constants.ZCEvent.UpdateGunFireFx.ToString(), OnUpdateGunFireFx);
    }

    void OnOutOfAmmo(object obj)
    {
        ShowOutOfAmmo(true);
    }

    /// <summary>
    /// Locks input before showing the "Mission Success" banner. Unlike the failure path, it does
    /// not show the bloody-camera overlay.
    /// </summary>
    void OnEndMission(object data)
    {
        EnableInput(false);
        txtMissionInfo.gameObject.SetActive(true);
        CText txt_missionInfo = Utils.FindDeepChild(txtMissionInfo, "CText").GetComponent<CText>();
        txt_missionInfo.SetText( "Mission Success", true);
    }

    /// <summary>
    /// Hides or restores the side controls, health bars and gun icon while aiming. The aim button
    /// is hidden in both cases and shown again by an Invoker callback with delay 1.
    /// </summary>
    internal void ShowAimHUD( bool show)
    {
        btnReload.gameObject.SetActive( !show);
        btnChangeWeapon.gameObject.SetActive(!show);
        btnGrenade.gameObject.SetActive(!show);
        btnMedkit.gameObject.SetActive(!show);
        btnPause.gameObject.SetActive(!show);
        HPAndArmor.gameObject.SetActive(!show);
        topGunIcon.gameObject.SetActive(!show);
        btnAim.gameObject.SetActive(false);
        Invoker.invoke(() => {
            btnAim.gameObject.SetActive(true);
        }, 1);
    }

    /// <summary>
    /// Unlike mission end, a wave end leaves input enabled and only shows the banner.
    /// </summary>
    void OnEndWave(object data)
    {

        txtMissionInfo.gameObject.SetActive(true);
        CText txt_missionInfo = Utils.FindDeepChild(txtMissionInfo, "CText").GetComponent<CText>();
        txt_missionInfo.SetText("End Wave", true);

        // The End Wave banner stays up for the configured wave delay, unless the HUD went first.
        Invoker.invoke(() => { if (this != null) txtMissionInfo.gameObject.SetActive(false); } , Configurator.Ins.GetWaveDelay());
    }

    internal void SetActionWhenTouchAim(Action action)
    {
        actionWhenTouchAim = action;
    }

    internal void EnableAimButton(bool enable)
    {
        btnAim.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Pre-fills the pool with 5 camera-blood effects, which DrawCameraBlood later takes from and
    /// returns to.
    /// </summary>
    void OnResourceLoaded(object data)
    {
        Pool.initPool(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Fx_CameraBlood.ToString()), 5);
    }

    /// <summary>
    /// Flashes the blood overlay for 0.5 s, then refreshes the sliders. The callback's this == null
    /// check uses Unity's destroyed-object comparison, so it does nothing if the HUD is gone.
    /// </summary>
    internal void OnPlayerGetHit()
    {
        imgBlood.gameObject.SetActive(true);
        Invoker.invoke(() => {
            if( this == null)
            {
                return;
            }
            imgBlood.gameObject.SetActive(false);
        }, 0.5f);
        UpdatePlayerHealth();
    }

    internal void EnableGrenadeButton(bool enable)
    {
        btnGrenadeLaunch.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Shows the flare for one frame only. Each call schedules its own hide for the next frame.
    /// </summary>
    internal void DrawFlare()
    {
        imgFlare.gameObject.SetActive(true);

        Invoker.invokeLaterFrame(() => {
            imgFlare.gameObject.SetActive(false);
        });
    }

    internal void SetActionWhenGrenadeLaunched(Action action)
    {
        actionWhenGrenadeLaunched = action;
    }

    /// <summary>
    /// Pushes each arm outward by half the given width on top of the minimum gap. For example, wid
    /// 40 moves every arm 20 units farther out than SetCrossHairPrecision(0) would.
    /// </summary>
    public void SetCrossHairPrecision(float wid)
    {
        float distance = wid*0.5f;
       

        crLeft.rectTransform.anchoredPosition = new Vector2(- distance - Constants.minDistanceBeetweenCrossHaire , 0);
        crRight.rectTransform.anchoredPosition = new Vector2(distance + Constants.minDistanceBeetweenCrossHaire, 0);
        crTop.rectTransform.anchoredPosition = new Vector2(0, distance + Constants.minDistanceBeetweenCrossHaire);
        crBottom.rectTransform.anchoredPosition = new Vector2(0, -distance - Constants.minDistanceBeetweenCrossHaire);
    }

    /// <summary>
    /// Returns world positions of the four arms, so callers get the current spread in world space
    /// rather than UI units.
    /// </summary>
    public void GetAimPosition( out Vector3 left, out Vector3 right, out Vector3 top, out Vector3 bottom)
    {
        left = crLeft.transform.position;
        right = crRight.transform.position;
        top = crTop.transform.position;
        bottom = crBottom.transform.position;
    }

    /// <summary>
    /// Toggles the aim input and the lock overlay together. It then simulates lifting the pointer
    /// from the fire button on both enable and disable.
    /// </summary>
    internal void EnableInput(bool enable)
    {
        FPSAimInput.Ins.Enable(enable);
        lockHUD.SetActive(!enable);

        btnFire.OnPointerUp(null);
    }

    /// <summary>
    /// Runs the release-fire action before deactivating the HUD.
    /// </summary>
    public void Hide( bool hide)
    {
        actionReleaseFire();
        gameObject.SetActive(!hide);
    }

    /// <summary>
    /// Runs after Awake, wiring the buttons and then refreshing health, items and the weapon
    /// display once.
    /// </summary>
    private void Start()
    {
        EnableInputRightCorner(true);

        btnFire.AddHoldDownAction(() => {
            if( actionPressFire != null)
            {
                actionPressFire();
            }
        });

        btnFire.AddReleaseAction(() => {
            if (actionReleaseFire != null)
            {
                actionReleaseFire();
            }
        });

        btnReload.AddHoldDownAction(() => {
            if( actionPressReload != null)
            {
                actionPressReload();
            }
        });

        btnAim.onClick.AddListener(() => {
           
            if( actionWhenTouchAim!= null)
            {
                actionWhenTouchAim();
            }
        });

        // The change-weapon action runs before OnChangeWepon, so the icon and ammo are read from
        // the newly selected weapon. Neither runs when no action is set.
        btnChangeWeapon.AddHoldDownAction(() => {
            if(actionChangeWeapon!= null)
            {
                actionChangeWeapon();
                OnChangeWepon();
            }
        });

        btnGrenadeLaunch.onClick.AddListener(() => {
            if (actionWhenGrenadeLaunched != null)
            {
                actionWhenGrenadeLaunched();
        }
        });

        btnGrenade.onClick.AddListener(() => {
            EventManager.fire( Constants.ZCEvent.ThrowGrenade.ToString());
        });

        btnMedkit.onClick.AddListener(() => {
            EventManager.fire(Constants.ZCEvent.UseMedKit.ToString());
        });

        btnBuyAmmo.onClick.AddListener(() => {
            EventManager.fire(Constants.ZCEvent.BuyAmmo.ToString());
        });
        
       
        UpdatePlayerHealth();
        UpdatePlayerItem();
        OnChangeWepon(); // default setting current weapon image
        
    }

    /// <summary>
    /// Greys out the grenade button and re-enables it through Invoker after sec.
    /// </summary>
    public void DisableThrowGrenadeFor(int sec)
    {
        btnGrenade.interactable = false;
        Invoker.invoke(() => { btnGrenade.interactable = true; }, sec);
    }

    /// <summary>
    /// Loads the icon from "UI/WeaponInShop/" followed by the mapped sprite name, then refreshes
    /// the ammo readout for the weapon in use.
    /// </summary>
    void OnChangeWepon()
    {
        Player player = Controller.Ins.GetPlayer();
        BaseGun weapon = player.GetUsingWeapon();
        Constants.ZCWeapon wpname = weapon.GetWeaponName();

        imgGunIcon.sprite =  ResourceLoader.Ins.Load<Sprite>("UI/WeaponInShop/" + Mapping.GetWeaponSprite(wpname));

        OnGunReloaded(weapon);
    }

    public void setActionOnHoldDownFire(System.Action pressFires)
    {
        actionPressFire = pressFires;
    }

    public void setActionOnReleaseFire(System.Action action)
    {
        actionReleaseFire = action;
    }

    public void setActionOnPressReload(System.Action pressReload)
    {
        actionPressReload = pressReload;
    }

    public void SetActionOnPressChangeWeapon(System.Action action)
    {
        actionChangeWeapon = action;
    }

    /// <summary>
    /// Swaps the health bars, medkit and grenade buttons for the training-life row, and resets that
    /// row to the default of 3 lives.
    /// </summary>
    internal void OnTrainingMap(bool onTraining)
    {
        HPAndArmor.gameObject.SetActive(!onTraining);
        btnMedkit.gameObject.SetActive(!onTraining);
        btnGrenade.gameObject.SetActive(!onTraining);
        trainingLife.gameObject.SetActive(onTraining);
        SetTrainingLife();
    }

    /// <summary>
    /// A value of 0 means no camera blood has been drawn yet, so the first call always draws.
    /// </summary>
    float lastTimeDrawCamBlood = 0f;
    /// <summary>
    /// Throttled to once per 0.5 s of real time. Calls at 10.0, 10.3 and 10.6 draw at 10.0 and 10.6
    /// only. The offset is an integer in −200..199, and each splat goes back to the pool 2.9 after
    /// drawing.
    /// </summary>
    public void DrawCameraBlood()
    {
        if( lastTimeDrawCamBlood == 0f)
        {
            lastTimeDrawCamBlood = Time.realtimeSinceStartup;
        }
        else
        {
            if( Time.realtimeSinceStartup - lastTimeDrawCamBlood < 0.5f)
            {
                return;
            }
            lastTimeDrawCamBlood = Time.realtimeSinceStartup;
        }

        int x = UnityEngine.Random.Range(-200, 200);
        int y = UnityEngine.Random.Range(-200, 200);
        float randomScale  = UnityEngine.Random.Range(1f, 1.5f);

        GameObject go = Pool.getGameObject( ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Fx_CameraBlood.ToString()) );
        go.transform.SetParent( fxContainer);
        // The RectTransform assignment two lines down sets the actual position, so this zeroing
        // only matters for z.
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = new Vector3(randomScale, randomScale, randomScale);
        go.transform.GetComponent<RectTransform>().localPosition = new Vector3(x, y);

        Invoker.invoke(( object goToRecycle) => {
            Pool.putBackInPool(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Fx_CameraBlood.ToString()), goToRecycle as GameObject);
        }, 2.9f, go);
    }

    /// <summary>
    /// Returns every camera-blood splat still under the effects container to the pool, matching on
    /// its object name.
    /// </summary>
    public void ClearCameraBlood()
    {
        foreach( Transform fx in fxContainer)
        {
            if( fx.gameObject.name.Contains("CameraBlood"))
            {
                Pool.putBackInPool(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Fx_CameraBlood.ToString()), fx.gameObject);
            }
        }
    }

    /// <summary>
    /// Leaves the sliders unchanged when there is no player. Armor is cast to float, so 30 of 100
    /// gives 0.3 rather than integer 0.
    /// </summary>
    public void UpdatePlayerHealth()
    {
        Player player = Controller.Ins.GetPlayer();
        if (player != null)
        {
            hpSlider.value = player.GetCurHP() / player.GetMaxHP();
            armorSlider.value = (float)player.GetCurArmor() / (float)player.GetMaxArmor();
        }
    }

    /// <summary>
    /// Labels read "x " followed by the saved amount, for example "x 3".
    /// </summary>
    public void UpdatePlayerItem()
    {
        txtGrenade.SetText("x " +PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Grenade).amount, false);
        txtMedkit.SetText("x "+ PlayerSave.Ins.GetPlayerItem(Constants.ItemID.Medkit).amount, false);
    }

    /// <summary>
    /// The F key mirrors pressing and releasing the fire button.
    /// </summary>
    void Update () {
        
        if (Input.GetKeyDown(KeyCode.F))
        {
            actionPressFire();
        }

        if (Input.GetKeyUp(KeyCode.F))
        {
            actionReleaseFire();
        }
    }

    /// <summary>
    /// Returns early when already in the requested state, so repeated OutOfAmmo events do not
    /// restart the blink. Showing cancels earlier tweens on the text and ping-pongs its alpha
    /// between 1 and 0 every 0.5 s. Hiding only deactivates the object.
    /// </summary>
    public void ShowOutOfAmmo(bool show)
    {
        if( outOfAmmo.gameObject.activeSelf == show)
        {
            return;
        }
        outOfAmmo.gameObject.SetActive(show);

        if (show)
        {
            Text txt = outOfAmmo.GetTextComp();
            Color colorChange = new Color(txt.color.r, txt.color.g, txt.color.b);
            LeanTween.cancel(txt.gameObject);
            LeanTween.value(txt.gameObject, 1, 0, 0.5f).setOnUpdate((float value) => {
                colorChange.a = value;
                txt.color = colorChange;
            }).setLoopPingPong();
        }
    }
}
