/*
 * Runs a weapon's shared trigger, shot and reload cycle through global events. Start points the
 * bullet tracer at every layer but "player" and subscribes three handlers, and each handler first
 * checks through EventMessage.IsComeFromSameWeapon that the event came from this gun. Trigger and
 * reload input are sent as events carrying this transform. A shot through the tracer plays the
 * animation and sound, broadcasts a HitInfo built from the gun properties, refreshes the HUD and
 * applies recoil. gunState gates input, and timed Invoker callbacks return it to IdleOrShoot;
 * reload time is read from gunProp, so SetProperties must run before a timed reload.
 */
using UnityEngine;

/// <summary>
/// Base of every weapon the player holds. Its own Awake, Start, handlers and overridables are the
/// rifles' behaviour (the guns built like GunAK47VIP); AK47VIP, Tesla and Katana declare their own.
/// </summary>
public abstract class BaseGun : MonoBehaviour
{
    /// <summary>
    /// PerformShowUp moves PutDown to PutUp and then, one second later, to IdleOrShoot; a timed
    /// reload moves the state to Reload and back to IdleOrShoot.
    /// </summary>
    public enum GunState
    {
        PutDown,
        PutUp,
        IdleOrShoot,
        Reload,
    }

    protected Animator animator;
    protected GunClip gunClip;
    protected GunProperties gunProp;
    protected float reloadLen;
    protected Vector3 offset = new Vector3(0.075f, -1.51f, 0.147f);
    protected float showDownLen;
    protected float accuracyPerShot;

    private BarrelFilter barrelFilter;
    /// <summary>
    /// Because the state starts at PutDown, trigger and manual reload are ignored until
    /// PerformShowUp's delayed callback sets IdleOrShoot.
    /// </summary>
    private GunState gunState = GunState.PutDown;

    void Awake()
    {
        BaseAwake();
    }

    void Start()
    {
        BaseStart();
        GetComponentInChildren<BulletTracer>().Init(~LayerMask.GetMask("player"));
        // Every gun listens on the same event names, which is why each handler filters by sender;
        // registerIfNotRegister keeps one subscription per handler.
        EventManager.registerIfNotRegister(Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
    }

    void OnDestroy()
    {
        // The same three handlers are removed here, so the events no longer reach a destroyed gun.
        EventManager.removeListener(Constants.ZCEvent.ClipNeedToReload.ToString(), OnClipNeedToReload);
        EventManager.removeListener(Constants.ZCEvent.OnBulletThroughTracer.ToString(), OnBulletThroughTracer);
        EventManager.removeListener(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), OnReceiverOutOfBullet);
    }

    protected void BaseAwake()
    {
        animator = GetComponentInChildren<Animator>();
        gunClip = GetComponentInChildren<GunClip>();
    }

    protected void BaseStart()
    {
        barrelFilter = GetComponentInChildren<BarrelFilter>();
    }

    void OnReceiverOutOfBullet(object obj)
    {
        // The empty click plays only in IdleOrShoot, not while reloading or changing weapons.
        if (EventMessage.IsComeFromSameWeapon(transform, obj) && gunState == GunState.IdleOrShoot)
        {
            SoundPlayer.Ins.playSound(Constants.ZCSound.OutOfAmmo.ToString());
        }
    }

    void OnBulletThroughTracer(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        animator.SetTrigger("Shoot");
        SoundPlayer.Ins.playSound(Constants.ZCSound.AK47_Fire.ToString());
        GunProperties data = EventMessage.GetGunProp(obj);
        HitInfo hitInfo = GameUtils.CreateHitInfoFrom(data);
        EventManager.fire(Constants.ZCEvent.GunHit2.ToString(), hitInfo);
        // A hit whose tagData is null or lacks the hitZombie key is treated as a wall hit.
        if (hitInfo.tagData == null || !hitInfo.tagData.ContainsKey(HitInfo.hitZombie))
        {
            EventManager.fire(Constants.ZCEvent.BulletHitWall.ToString(), EventMessage.Create(transform, data));
        }
        NotifyUpdateAmmo();
        NotifyUpdateGunFireFx();
        Controller.Ins.GetPlayer().Recoil(data.recoil);
    }

    void OnClipNeedToReload(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        // With no reserve bullets and no infinite-bullet boost, only the out-of-ammo notice is
        // shown and no reload starts.
        if (!Boosts.Ins.isInfinitedBullet && Controller.Ins.GetUsingGunAvailableBullets() <= 0)
        {
            IngameHUD.Ins.ShowOutOfAmmo(true);
            return;
        }
        // The event data is unboxed as an int and is passed unchanged to ReloadPlayerGun.
        int missingBulletInclip = (int)(obj as EventMessage).data;
        // The no-reload boost refills at once: no release, animation or Reload state.
        if (Boosts.Ins.isNoReload)
        {
            ReloadLogic(missingBulletInclip);
            return;
        }
        // The trigger is released first so that automatic fire stops for the reload.
        EventManager.fire(Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(transform, null));
        gunState = GunState.Reload;
        IngameHUD.Ins.ShowOutOfAmmo(false);
        animator.SetTrigger("Reload");
        // The bullets move only when the timer ends, using the count captured when the reload was
        // requested.
        Invoker.invoke(() =>
        {
            gunState = GunState.IdleOrShoot;
            ReloadLogic(missingBulletInclip);
        }, gunProp.reloadTime);
    }

    void ReloadLogic(int missingBulletInclip)
    {
        int reloadable = Controller.Ins.ReloadPlayerGun(GetWeaponName(), missingBulletInclip);
        // ReloadPlayerGun returns how many bullets it moved; at 0 no event fires and the HUD is
        // left as it was.
        if (reloadable > 0)
        {
            EventManager.fire(Constants.ZCEvent.GunClipReloaded.ToString(), EventMessage.Create(transform, reloadable));
            NotifyUpdateAmmo();
            IngameHUD.Ins.ShowOutOfAmmo(false);
        }
    }

    protected void NotifyUpdateAmmo()
    {
        EventManager.fire(Constants.ZCEvent.UpdateAmmo.ToString(), this);
    }

    protected void NotifyUpdateGunFireFx()
    {
        EventManager.fire(Constants.ZCEvent.UpdateGunFireFx.ToString(), GetWeaponName());
    }

    public abstract Constants.ZCWeapon GetWeaponName();

    public virtual void PullTrigger()
    {
        // Only IdleOrShoot lets a pull through; ReleaseTrigger is not gated, so a hold begun
        // before a state change can still end.
        if (gunState == GunState.IdleOrShoot)
        {
            EventManager.fire(Constants.ZCEvent.GunPullTrigger.ToString(), EventMessage.Create(transform, null));
        }
    }

    public virtual void ReleaseTrigger()
    {
        EventManager.fire(Constants.ZCEvent.GunReleaseTrigger.ToString(), EventMessage.Create(transform, null));
    }

    public virtual void OnPressReload()
    {
        // A manual reload needs IdleOrShoot and at least one reserve bullet; it only sends a
        // request event.
        if (gunState == GunState.IdleOrShoot && Controller.Ins.GetUsingGunAvailableBullets() > 0)
        {
            EventManager.fire(Constants.ZCEvent.GunRequestReload.ToString(), EventMessage.Create(transform, null));
        }
    }

    public virtual bool PerformShowDown()
    {
        // The weapon is put down only in IdleOrShoot; otherwise nothing changes and false is
        // returned to the caller.
        bool readyForShowDown = gunState == GunState.IdleOrShoot;
        if (readyForShowDown)
        {
            animator.SetTrigger("PutDown");
            gunState = GunState.PutDown;
        }
        return readyForShowDown;
    }

    public virtual void PerformShowUp()
    {
        animator.SetTrigger("PutUp");
        gunState = GunState.PutUp;
        // The delay is a fixed one second, not showDownLen.
        Invoker.invoke(() =>
        {
            gunState = GunState.IdleOrShoot;
            NotifyUpdateAmmo();
        }, 1);
    }

    public void ShowModel(bool show)
    {
        // Passing true includes renderers on inactive children.
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
        {
            r.enabled = show;
        }
    }

    public Vector3 GetOffsetPosition()
    {
        return offset;
    }

    /// <summary>
    /// Keeps the properties and sends them to the gun's parts; the laser sight then follows the aim.
    /// </summary>
    public void SetProperties(GunProperties prop)
    {
        gunProp = prop;
        EventManager.fire(Constants.ZCEvent.GunInitialize.ToString(), EventMessage.Create(transform, prop));
        LaserRay laser = GetComponentInChildren<LaserRay>(true);
        if (laser != null)
        {
            laser.TurnLaser(true);
        }
    }

    public float GetPrecisionValue()
    {
        // Without a BarrelFilter the precision is 0 and the barrel is the gun's own transform.
        return barrelFilter == null ? 0 : barrelFilter.GetPrecisionValue();
    }

    public Transform GetBarrel()
    {
        return barrelFilter == null ? transform : barrelFilter.transform;
    }

    public int RemainBullet()
    {
        // Without a GunClip the count is 0.
        return gunClip == null ? 0 : gunClip.GetRemainBullet();
    }
}
