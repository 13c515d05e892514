/*
 * Keeps the round count of one clip and feeds the sibling receiver one round per request.
 * GunInitialize from the parent gun fills it to clipSize. RequestBulletLoadToReceiver from a
 * sibling takes a round, or when empty asks the gun to reload with ClipNeedToReload.
 * GunRequestReload asks the same when the clip is not full, and GunClipReloaded from the parent
 * adds the granted rounds. These checks only match if the clip is a direct child of the gun and a
 * sibling of the receiver.
 */
using UnityEngine;

public class GunClip : MonoBehaviour
{
    private int clipSize;
    private int currentBulletInClip;

    // Use this for initialization

    private void Start()
    {
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunInitialize.ToString(), OnGunInitialize);
        EventManager.registerIfNotRegister(Constants.ZCEvent.RequestBulletLoadToReceiver.ToString(), OnRequestBulletLoad);
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunRequestReload.ToString(), OnGunRequestReload);
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunClipReloaded.ToString(), OnGunClipReloaded);
    }

    private void OnGunClipReloaded(object obj)
    {
        if (!EventMessage.IsEventComeFromParent(transform, obj))
        {
            return;
        }
        EventMessage eventMsg = obj as EventMessage;
        int reloaded = (int)eventMsg.data;
        // Adds without a cap: e.g. 4 rounds plus 26 granted gives 30 for a 30-round clip. The
        // count stays within clipSize only if at most the missing number is granted.
        currentBulletInClip += reloaded;
    }

    private void OnGunRequestReload(object obj)
    {
        if (!EventMessage.IsEventComeFromParent(transform, obj))
        {
            return;
        }
        if (currentBulletInClip >= clipSize)
        {
            return;
        }
        EventManager.fire(Constants.ZCEvent.ClipNeedToReload.ToString(), EventMessage.Create(transform, GetMissingBulletInClip()));
    }

    private void OnGunInitialize(object obj)
    {
        if (!EventMessage.IsEventComeFromParent(transform, obj))
        {
            return;
        }
        var gunProp = (GunProperties)((EventMessage)obj).data;
        clipSize = gunProp.clipSize;
        currentBulletInClip = clipSize;
    }

    private void OnRequestBulletLoad(object obj)
    {
        if (!EventMessage.IsEventComeFromSibling(transform, obj))
        {
            return;
        }
        //has bullet in clip
        if (currentBulletInClip > 0)
        {
            LoadBulletToReceiver();
        }
        else
        {
            // An empty clip passes clipSize as the missing count.
            EventManager.fire(Constants.ZCEvent.ClipNeedToReload.ToString(), EventMessage.Create(transform, GetMissingBulletInClip()));
        }
    }

    private void LoadBulletToReceiver()
    {
        currentBulletInClip--;
        // The payload is the count left after this round.
        EventManager.fire(Constants.ZCEvent.OnBulletLoadToReceiver.ToString(), EventMessage.Create(transform, currentBulletInClip));
    }

    private void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.RequestBulletLoadToReceiver.ToString(), OnRequestBulletLoad);
        EventManager.removeListener(Constants.ZCEvent.GunInitialize.ToString(), OnGunInitialize);
        EventManager.removeListener(Constants.ZCEvent.GunRequestReload.ToString(), OnGunRequestReload);
        EventManager.removeListener(Constants.ZCEvent.GunClipReloaded.ToString(), OnGunClipReloaded);
    }

    private int GetMissingBulletInClip()
    {
        // Rounds needed to fill the clip, clipSize minus current, so 0 when full.
        return clipSize - currentBulletInClip;
    }

    internal int GetRemainBullet()
    {
        return currentBulletInClip;
    }

    public int GetClipSize()
    {
        return clipSize;
    }
}
