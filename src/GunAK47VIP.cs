/*
 * Drives the AK47VIP through GunState and ties its child parts' event chain to animation, sound,
 * HUD and player ammo. Trigger input becomes GunPullTrigger or GunReleaseTrigger for the receiver.
 * Each OnBulletThroughTracer from its weapon plays the shot, reports the hit and, unless a zombie
 * was hit, asks for a bullet hole. Reloads start from the clip's ClipNeedToReload, draw bullets
 * through Controller and return the granted count to the clip as GunClipReloaded. Firing,
 * reloading and putting down need IdleOrShoot.
 */
using UnityEngine;

public class GunAK47VIP : BaseGun
{
    private BulletTracer bulletTracer;

    private int collideLayer;
    private int layerDynamicObj;
    private GunSave gunSave;
    private float shootTime = 0.167f;
    /// <summary>
    /// Starts as PutDown, so nothing fires until PerformShowUp has run and its 1 s delay has
    /// passed.
    /// </summary>
    private GunState gunState = GunState.PutDown;

    public override void PullTrigger()
    {
        if (gunState == BaseGun.GunState.IdleOrShoot)
        {
            EventManager.fire(Constants.ZCEvent.GunPullTrigger.ToString(), EventMessage.Create(transform, null));
        }
    }

    public override void ReleaseTrigger()
    {
        // Sent in any state, so a held trigger is always released.
        EventManager.fire(Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(transform, null));
    }

    private void ToIdle(object data)
    {
        if (gunState == BaseGun.GunState.IdleOrShoot)
        {
            animator.SetTrigger("Idle");
        }
    }

    // Use this for initialization

    private void Awake()
    {
        BaseAwake();
        this.reloadLen = 2.5f;
        this.offset = new Vector3(0.075f, -1.51f, 0.147f);
        this.showDownLen = 0.625f;
        this.accuracyPerShot = 30f;
    }

    public override Constants.ZCWeapon GetWeaponName()
    {
        return Constants.ZCWeapon.AK47VIP;
    }

    private void Start()
    {
        BaseStart();
        collideLayer = ~LayerMask.GetMask("player");
        layerDynamicObj = LayerMask.NameToLayer("dynamic_object");
        gunClip = GetComponentInChildren<GunClip>();
        bulletTracer = GetComponentInChildren<BulletTracer>();
        // The tracer raycasts against every layer except player.
        bulletTracer.Init(~LayerMask.GetMask("player"));
        gunSave = PlayerSave.Ins.GetPlayerWeapon(GetWeaponName());
        EventManager.registerIfNotRegister(Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
    }

    private void OnReceiverOutOfBullet(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        if (gunState != GunState.IdleOrShoot)
        {
            return;
        }
        SoundPlayer.Ins.playSound(Constants.ZCSound.OutOfAmmo.ToString());
    }

    private void OnBulletThroughTracer(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        animator.SetTrigger("Shoot");
        // Removing the pending ToIdle before scheduling it again keeps the idle animation off
        // until 0.835 s (shootTime * 5) pass with no shot.
        Invoker.Remove(ToIdle);
        Invoker.invoke(ToIdle, shootTime * 5);
        SoundPlayer.Ins.playSound(Constants.ZCSound.AK47_Fire.ToString());

        GunProperties data = (GunProperties)((obj as EventMessage).data);
        HitInfo hitInfo = GameUtils.CreateHitInfoFrom(data);
        EventManager.fire(Constants.ZCEvent.GunHit2.ToString(), hitInfo);
        // A zombie hit is marked by the hitZombie key in tagData. Any other result, including a
        // miss, fires BulletHitWall, and a miss then places no hole because the collider is null.
        if (hitInfo.tagData == null || !hitInfo.tagData.ContainsKey(HitInfo.hitZombie))
        {
            EventManager.fire(Constants.ZCEvent.BulletHitWall.ToString(), EventMessage.Create(transform, data));
        }
        NotifyUpdateAmmo();
        NotifyUpdateGunFireFx();
        Controller.Ins.GetPlayer().Recoil(data.recoil);
    }

    private void OnClipNeedToReload(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        // With no reserve bullets and no infinite-bullet boost, the reload stops here and only the
        // out-of-ammo HUD is shown.
        if (!Boosts.Ins.isInfinitedBullet && Controller.Ins.GetUsingGunAvailableBullets() <= 0)
        {
            IngameHUD.Ins.ShowOutOfAmmo(true);
            return;
        }
        EventMessage eventMessage = obj as EventMessage;
        // The clip sends how many rounds it lacks, e.g. 26 for a 30-round clip holding 4.
        int missingBulletInclip = (int)eventMessage.data;

        if (Boosts.Ins.isNoReload)
        {
            ReloadLogic(missingBulletInclip);
            return;
        }

        // Releasing the trigger stops the receiver from requesting rounds. The Reload state blocks
        // PullTrigger, PerformShowDown and OnPressReload until the delay below ends.
        EventManager.fire(Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(transform, null));
        gunState = GunState.Reload;
        EventManager.fire(Constants.ZCEvent.AK47VIP_Reload.ToString());
        IngameHUD.Ins.ShowOutOfAmmo(false);
        animator.SetTrigger("Reload");
        Invoker.invoke(delegate
        {
            gunState = GunState.IdleOrShoot;
            ReloadLogic(missingBulletInclip);
        }, gunProp.reloadTime);
    }

    private void ReloadLogic(int missingBulletInclip)
    {
        // Controller returns the count it grants. Only a positive count is sent on to the clip,
        // which adds it to its rounds.
        int reloadable = Controller.Ins.ReloadPlayerGun(GetWeaponName(), missingBulletInclip);
        if (reloadable > 0)
        {
            EventManager.fire(Constants.ZCEvent.GunClipReloaded.ToString(), EventMessage.Create(transform, reloadable));
            NotifyUpdateAmmo();
            IngameHUD.Ins.ShowOutOfAmmo(false);
        }
    }

    private void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
        EventManager.removeListener(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
        EventManager.removeListener(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
    }

    public override bool PerformShowDown()
    {
        // The gun can only be put down from IdleOrShoot, and the result tells the caller whether
        // it happened.
        bool readyForShowDown = (gunState == GunState.IdleOrShoot);
        if (readyForShowDown)
        {
            animator.SetTrigger("PutDown");
            gunState = GunState.PutDown;
        }
        return readyForShowDown;
    }

    public override void PerformShowUp()
    {
        animator.SetTrigger("PutUp");
        gunState = GunState.PutUp;
        // PutUp blocks firing and put-down for 1 s; after that the gun becomes usable and the ammo
        // display refreshes.
        Invoker.invoke(delegate
        {
            gunState = GunState.IdleOrShoot;
            NotifyUpdateAmmo();
        }, 1);
    }

    public override void OnPressReload()
    {
        // Needs IdleOrShoot and reserve bullets. The clip then ignores the request if it is
        // already full.
        if(gunState == GunState.IdleOrShoot && Controller.Ins.GetUsingGunAvailableBullets() > 0)
        EventManager.fire(Constants.ZCEvent.GunRequestReload.ToString(), EventMessage.Create(transform, null));
    }

    public void OnAnimReloadClipIn()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.AK47_ReloadClipIn.ToString());
    }

    public void OnAnimReloadClipOut()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.AK47_ReloadClipOut.ToString());
    }

    public void OnAnimReloadDeploy()
    {
        SoundPlayer.Ins.playSound(Constants.ZCSound.AK47_ReloadDeploy.ToString());
    }
}
