/*
 * Runs the Tesla weapon through event messages: trigger presses go out as GunPullTrigger and
 * GunReleaseTrigger messages tagged with this transform, and the replies arrive back through
 * EventManager. Those replies are OnBulletThroughTracer, ClipNeedToReload and
 * OnReceiverOutOfBullet, and each handler ignores messages from other weapons. A shot plays the
 * Shoot animation and a random fire sound, turns the gun properties into a HitInfo sent as
 * GunHit2, and applies recoil. gunState gates input: only IdleOrShoot allows firing, reloading or
 * putting the gun away, and reload and show-up return to IdleOrShoot through delayed Invoker
 * callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class GunTesla : BaseGun {
    #region Private Fields
    private int collideLayer;
    private int layerDynamicObj;
    private Dictionary<GameObject, BaseZombie> dicGOBaseZombie = new Dictionary<GameObject, BaseZombie>();

    private int shootID;
    private int idleID;

    /// <summary>
    /// Starts as PutDown; PerformShowUp moves it to PutUp and then, after a delay, to IdleOrShoot.
    /// </summary>
    private GunState gunState = GunState.PutDown;
    private BulletTracer bulletTracer;
    private GunSave tesla;

    /// <summary>
    /// One of these four sounds is picked at random for each shot.
    /// </summary>
    private List<Constants.ZCSound> listFireSounds = new List<Constants.ZCSound>() {
        Constants.ZCSound.Tesla_Fire1,
        Constants.ZCSound.Tesla_Fire2,
        Constants.ZCSound.Tesla_Fire3,
        Constants.ZCSound.Tesla_Fire4,
    };
    #endregion


    #region Unity Event Handler
    void Awake() {
        // The reload length, offset and put-down length below are assigned after BaseAwake has
        // run.
        BaseAwake();
        reloadLen = 2.5f;
        offset = new Vector3(0.088f, -1.593f, -0.055f);
        showDownLen = 0.625f;
    }

    void Start() {
        BaseStart();
        CachedAnimID();
        // The inverted mask covers every layer except "player".
        collideLayer = ~LayerMask.GetMask("player");
        layerDynamicObj = LayerMask.NameToLayer("dynamic_object");

        gunClip = GetComponentInChildren<GunClip>();

        bulletTracer = GetComponentInChildren<BulletTracer>();
        // The tracer gets the same inverted mask, so its hits skip the player layer.
        bulletTracer.Init(~LayerMask.GetMask("player"));

        tesla = PlayerSave.Ins.GetPlayerWeapon(Constants.ZCWeapon.Tesla);

        // Each listener registered here is removed in OnDestroy, so the two lists must stay
        // paired.
        EventManager.registerIfNotRegister(Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);

    }
    #endregion

    #region Event Handler

    void OnReceiverOutOfBullet(object obj) {

        // Every weapon's events reach this handler; this check drops those sent by another gun.
        if (!EventMessage.IsComeFromSameWeapon(transform, obj)) {
            return;
        }

        // The out-of-ammo sound plays only while the gun is ready, so it stays silent during
        // reloads and weapon swaps.
        if (gunState != GunState.IdleOrShoot) {
            return;
        }
        SoundPlayer.Ins.playSound(Constants.ZCSound.OutOfAmmo.ToString());
    }

    void OnBulletThroughTracer(object obj) {

        if (!EventMessage.IsComeFromSameWeapon(transform, obj)) {
            return;
        }

        animator.SetTrigger("Shoot");
        // The integer Random.Range excludes its upper bound, so four entries give an index from 0
        // to 3.
        int soundIdx = UnityEngine.Random.Range(0, listFireSounds.Count);
        SoundPlayer.Ins.playSound(listFireSounds[soundIdx].ToString());

        // The payload must be a GunProperties, or this cast throws.
        GunProperties gunProperties = (GunProperties)(obj as EventMessage).data;
        HitInfo hitInfo = GameUtils.CreateHitInfoFrom(gunProperties);

        EventManager.fire(Constants.ZCEvent.GunHit2.ToString(), hitInfo);
        NotifyUpdateAmmo();
        NotifyUpdateGunFireFx();

        Controller.Ins.GetPlayer().Recoil(gunProperties.recoil);

    }

    public override Constants.ZCWeapon GetWeaponName() {
        return Constants.ZCWeapon.Tesla;
    }
    #endregion

    private void CachedAnimID() {
        shootID = Animator.StringToHash("Shoot");
        idleID = Animator.StringToHash("Idle");
    }

    #region Trigger Effect
    void OnDestroy() {
        EventManager.removeListener(Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
        EventManager.removeListener(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
        EventManager.removeListener(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
    }

    public override void OnPressReload() {
        if (gunState != GunState.IdleOrShoot) {
            return;
        }
        // A reload is requested only when spare bullets remain; with zero in reserve, pressing
        // reload does nothing.
        if (Controller.Ins.GetUsingGunAvailableBullets() <= 0) {
            return;
        }

        EventManager.fire(Constants.ZCEvent.GunRequestReload.ToString(), EventMessage.Create(transform));

    }

    private void OnClipNeedToReload(object obj) {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj)) {
            return;
        }

        // With the infinite-bullet boost, the reload goes ahead even when the reserve is empty.
        if (!Boosts.Ins.isInfinitedBullet && Controller.Ins.GetUsingGunAvailableBullets() <= 0) {
            IngameHUD.Ins.ShowOutOfAmmo(true);

            return;
        }



        EventMessage message = obj as EventMessage;
        // The payload is the number of bullets missing from the clip; ReloadPlayerGun returns the
        // ammo count that GunClipReloaded reports.
        int missingBulletInclip = (int)message.data;

        // The no-reload boost refills the clip at once, with no animation and no change of state.
        if (Boosts.Ins.isNoReload) {
            int ammo = Controller.Ins.ReloadPlayerGun(Constants.ZCWeapon.Tesla, missingBulletInclip);
            EventManager.fire(Constants.ZCEvent.GunClipReloaded.ToString(), EventMessage.Create(transform, ammo));

            NotifyUpdateAmmo();
            IngameHUD.Ins.ShowOutOfAmmo(false);
            return;
        }

        // The trigger is released before the state becomes Reload, so firing stops for the whole
        // reload.
        EventManager.fire(Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(transform));
        gunState = GunState.Reload;
        IngameHUD.Ins.ShowOutOfAmmo(false);

        animator.SetTrigger("PutDown");
        // There are two nested delays: PutDown plays, PutUp follows after the first delay, and
        // only after the second does the clip refill and the state return to IdleOrShoot.
        Invoker.invoke(delegate () {
            animator.SetTrigger("PutUp");
            Invoker.invoke(() => {
                gunState = GunState.IdleOrShoot;
                int ammo = Controller.Ins.ReloadPlayerGun(Constants.ZCWeapon.Tesla, missingBulletInclip);
                EventManager.fire(Constants.ZCEvent.GunClipReloaded.ToString(), EventMessage.Create(transform, ammo));
                NotifyUpdateAmmo();
                IngameHUD.Ins.ShowOutOfAmmo(false);
            }, 1);
        }, 1);
    }

    public override bool PerformShowDown() {

        // Only a ready gun can be put away; false tells the caller the swap was refused.
        bool ret = gunState == GunState.IdleOrShoot;
        if (ret) {
            animator.SetTrigger("PutDown");
            gunState = GunState.PutDown;
        }

        return ret;
    }

    /// <summary>
    /// No state check is made here; input stays blocked until the delayed callback sets
    /// IdleOrShoot.
    /// </summary>
    public override void PerformShowUp() {
        ChangeCameraFx();
        animator.SetTrigger("PutUp");
        gunState = GunState.PutUp;
        Invoker.invoke(() => {
            gunState = GunState.IdleOrShoot;
            NotifyUpdateAmmo();
        }, 1);
    }

    private void ChangeCameraFx() {
        AlphaGlowScreenFx fx = Controller.Ins.GetPlayer().GetCameraFx();
        // The camera glow turns red while this weapon is shown.
        fx.glowColorMultiplier = Color.red;
    }

    #endregion

    public override void PullTrigger() {
        if (gunState != GunState.IdleOrShoot) {
            return;
        }

        EventManager.fire(Constants.ZCEvent.GunPullTrigger.ToString(), EventMessage.Create(transform));
    }

    public override void ReleaseTrigger() {
        // The release is sent in any state, so a trigger still held when the state changed is let
        // go.
        EventManager.fire(Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(transform));
    }

    /// <summary>
    /// The component lookup is cached per GameObject; a null result is stored too, so repeat
    /// lookups skip GetComponent.
    /// </summary>
    BaseZombie GetBaseZombieFrom(GameObject gameObject) {
        if (dicGOBaseZombie.ContainsKey(gameObject)) {
            return dicGOBaseZombie[gameObject];
        }
        BaseZombie ret = gameObject.GetComponent<BaseZombie>();
        dicGOBaseZombie.Add(gameObject, ret);
        return ret;
    }
}
