/*
 * Turns the weapon's current spread into a randomized aim ray from the FPS camera. The cooldown
 * value is the spread: each OnBulletToBarrel takes its ray and then heats it by accuracyPerShot,
 * and Update cools it faster the larger it is. Shot rays go out as OnBulletThroughFilter.
 * RequestGetAimRay gets a ray from the same spread without heating and answers with
 * ResponseGetAimRay. Nothing works until GunInitialize supplies a camera.
 */
using UnityEngine;

public class BarrelFilter : MonoBehaviour
{
    private CoolDown coolDown;
    private float accPerShot;
    private float canvasW;
    private float canvasH;
    private Camera perpectiveCam;

    /// <summary>
    /// maxAccuracy is the cooldown's maximum. minAccCoolDown and maxAccCoolDown are the cooling
    /// rates per second at zero and at full spread.
    /// </summary>
    private float maxAccuracy = 38;
    private float minAccCoolDown = 64;
    private float maxAccCoolDown = 100;

    // Use this for initialization
    private void Start()
    {
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunInitialize.ToString(), OnGunInitialize);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletToBarrel.ToString(), OnBulletToBarrel);
        EventManager.registerIfNotRegister(Constants.ZCEvent.RequestGetAimRay.ToString(), OnRequestGetAimRay);
    }

    private void OnGunInitialize(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        GunProperties gunProp = (GunProperties)((obj as EventMessage).data);
        if (gunProp.fpsCamera == null)
        {
            return;//not WeaponContainer
        }

        coolDown = new CoolDown(maxAccuracy);
        accPerShot = gunProp.accuracyPerShot;
        perpectiveCam = gunProp.fpsCamera;
        canvasW = gunProp.canvasW;
        canvasH = gunProp.canvasH;
    }

    private void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.OnBulletToBarrel.ToString(), OnBulletToBarrel);
        EventManager.removeListener(Constants.ZCEvent.GunInitialize.ToString(), OnGunInitialize);
        EventManager.removeListener(Constants.ZCEvent.RequestGetAimRay.ToString(), OnRequestGetAimRay);
    }

    private void OnRequestGetAimRay(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        Ray ray = GetAimRay(false);
        EventManager.fire(Constants.ZCEvent.ResponseGetAimRay.ToString(), EventMessage.Create(transform, ray));
    }

    // Update is called once per frame
    private void Update()
    {
        if (coolDown == null)
        {
            return;
        }
        // Mathf.Lerp clamps its t to 0..1, so the rate runs from 64 per second at zero spread up
        // to 100 at 38 or more. For example, at a value of 19 the ratio is 0.5 and it cools 82 per
        // second.
        float oneSecAcc = Mathf.Lerp(minAccCoolDown, maxAccCoolDown, coolDown.GetValue() / coolDown.GetMaxValue());
        coolDown.Cool(oneSecAcc * Time.deltaTime);
    }

    private void OnBulletToBarrel(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        Ray ray = GetAimRay(true);
        EventManager.fire(Constants.ZCEvent.OnBulletThroughFilter.ToString(), EventMessage.Create(transform, ray));
    }

    /// <summary>
    /// convert a kind of "accuracy value" into real ray by convert unity pixel value to Vector3 distance
    /// </summary>
    /// <param name="heat"></param>
    /// <returns></returns>
    private Ray GetAimRay(bool heat)
    {
        // The spread is read before Heat. A shot therefore uses the spread left by earlier shots,
        // and its own heat only widens the next one.
        float accurateValue = coolDown.GetValue();
        if (heat)
        {
            coolDown.Heat(accPerShot);
        }
        // Spread is in canvas units and is scaled to camera pixels. With a value of 19, canvasW
        // 1920 and pixelWidth 960, nativeW is 9.5, so x lands within 4.75 pixels either side of
        // the screen center.
        float nativeW = accurateValue / canvasW * perpectiveCam.pixelWidth;
        float nativeH = accurateValue / canvasH * perpectiveCam.pixelHeight;

        float halfW = nativeW * 0.5f;
        float halfH = nativeH * 0.5f;
        //half size as left top offset
        Vector3 randomScreenPos = new Vector3(Random.Range(-halfW, halfW) + perpectiveCam.pixelWidth * 0.5f, Random.Range(-halfH, halfH) + perpectiveCam.pixelHeight * 0.5f, 0);
        Ray ray = perpectiveCam.ScreenPointToRay(randomScreenPos);
        return ray;
    }

    internal float GetPrecisionValue()
    {
        if (coolDown == null)
        {
            return 0;
        }
        return coolDown.GetValue();
    }
}
