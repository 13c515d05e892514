using System;
using UnityEngine;

/// <summary>
/// Base of every weapon the player holds: its state, properties and the calls Player and the HUD make.
/// </summary>
public abstract class BaseGun : MonoBehaviour
{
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
    protected Vector3 offset;
    protected float showDownLen;
    protected float accuracyPerShot;

    protected void BaseAwake()
    {
        throw new NotImplementedException();
    }

    protected void BaseStart()
    {
        throw new NotImplementedException();
    }

    protected void NotifyUpdateAmmo()
    {
        throw new NotImplementedException();
    }

    protected void NotifyUpdateGunFireFx()
    {
        throw new NotImplementedException();
    }

    public virtual Constants.ZCWeapon GetWeaponName()
    {
        throw new NotImplementedException();
    }

    public virtual void PullTrigger()
    {
        throw new NotImplementedException();
    }

    public virtual void ReleaseTrigger()
    {
        throw new NotImplementedException();
    }

    public virtual void OnPressReload()
    {
        throw new NotImplementedException();
    }

    public virtual bool PerformShowDown()
    {
        throw new NotImplementedException();
    }

    public virtual void PerformShowUp()
    {
        throw new NotImplementedException();
    }

    public void ShowModel(bool show)
    {
        throw new NotImplementedException();
    }

    public Vector3 GetOffsetPosition()
    {
        throw new NotImplementedException();
    }

    public void SetProperties(GunProperties prop)
    {
        throw new NotImplementedException();
    }

    public float GetPrecisionValue()
    {
        throw new NotImplementedException();
    }

    public Transform GetBarrel()
    {
        throw new NotImplementedException();
    }

    public int RemainBullet()
    {
        throw new NotImplementedException();
    }
}
