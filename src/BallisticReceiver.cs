/*
 * Paces the gun's fire. While the trigger is held and the cooldown allows, it asks the sibling
 * clip for a round, then passes the round to the barrel or reports the receiver empty. Trigger
 * state comes from GunPullTrigger and GunReleaseTrigger sent by the parent gun, and the fire rate
 * comes from GunInitialize. The loaded round arrives through the clip's OnBulletLoadToReceiver.
 * Nothing runs in Update until GunInitialize has created the cooldown.
 */
using UnityEngine;

public class BallisticReceiver : MonoBehaviour
{
    private CoolDown coolDown;
    private bool pullTrigger;
    /// <summary>
    /// Holds 1 after the clip loads a round and 0 once it is passed on, so at most one round waits
    /// here.
    /// </summary>
    private int bulletInCargo;

    // Use this for initialization
    private void Start()
    {
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunPullTrigger.ToString(), OnPullTrigger);
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunReleaseTrigger.ToString(), OnGunReleasePullTrigger);
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunInitialize.ToString(), OnGunInitialize);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletLoadToReceiver.ToString(), OnBulletLoadToReceiver);
    }

    private void OnGunReleasePullTrigger(object obj)
    {
        if (!EventMessage.IsEventComeFromParent(transform, obj))
        {
            return;
        }
        pullTrigger = false;
    }

    private void OnBulletLoadToReceiver(object obj)
    {
        if (!EventMessage.IsEventComeFromSibling(transform, obj))
        {
            return;
        }
        bulletInCargo = 1;
    }

    private void OnGunInitialize(object obj)
    {
        if (!EventMessage.IsEventComeFromParent(transform, obj))
        {
            return;
        }
        EventMessage eventMsg = obj as EventMessage;
        GunProperties gunProp = (GunProperties)eventMsg.data;
        coolDown = new CoolDown(gunProp.fireRate);
    }

    private void OnPullTrigger(object data)
    {
        if (!EventMessage.IsEventComeFromParent(transform, data))
        {
            return;
        }
        pullTrigger = true;
    }

    private void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.GunPullTrigger.ToString(), OnPullTrigger);
        EventManager.removeListener(Constants.ZCEvent.GunReleaseTrigger.ToString(), OnGunReleasePullTrigger);
        EventManager.removeListener(Constants.ZCEvent.GunInitialize.ToString(), OnGunInitialize);
        EventManager.removeListener(Constants.ZCEvent.OnBulletLoadToReceiver.ToString(), OnBulletLoadToReceiver);
    }

    // Update is called once per frame
    private void Update()
    {
        if (coolDown == null)
        {
            return;
        }
        coolDown.Cool(Time.deltaTime);
        if (pullTrigger && coolDown.IsCool())
        {
            //Request Clip to reload In
            EventManager.fire(Constants.ZCEvent.RequestBulletLoadToReceiver.ToString(), EventMessage.Create(transform, null));

            // bulletInCargo is read right after the request. The round counts for this shot only
            // if the clip's reply has already set it by now; otherwise the shot reports the
            // receiver out of bullet.
            if (bulletInCargo > 0)
            {
                bulletInCargo = 0;
                // bulletInCargo has just been reset, so this message carries 0.
                EventManager.fire(Constants.ZCEvent.OnBulletToBarrel.ToString(), EventMessage.Create(transform, bulletInCargo));
            }
            else
            {
                EventManager.fire(Constants.ZCEvent.OnReceiverOutOfBullet.ToString(), EventMessage.Create(transform, null));
            }
            // Heating to the full maximum blocks the next shot until Update has cooled it down
            // again by the elapsed frame time.
            coolDown.Heat(coolDown.GetMaxValue());
        }
    }
}
