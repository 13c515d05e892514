/*
 * Throws a grenade that explodes two seconds later, with a cooldown gating how often Fire
 * succeeds. Init must run before the first Update, since Update cools the cooldown that Init
 * creates.
 */
using UnityEngine;

public class GrenadeLauncher : MonoBehaviour
{
    private CoolDown coolDownGrenadeLaunch;

    // Use this for initialization
    private void Start()
    {
    }

    public void Init(float coolDownTime)
    {
        coolDownGrenadeLaunch = new CoolDown(coolDownTime);
    }

    // Update is called once per frame
    private void Update()
    {
        coolDownGrenadeLaunch.Cool(Time.deltaTime);
    }

    public bool Fire()
    {
        if (!coolDownGrenadeLaunch.IsCool())
        {
            return false;
        }
        SoundPlayer.Ins.playSound(Constants.ZCSound.M4A1_GreLaunch.ToString());
        // Heating to the maximum makes the next Fire return false until Update's per-frame cooling
        // brings it back.
        coolDownGrenadeLaunch.Heat(coolDownGrenadeLaunch.GetMaxValue());

        GameObject createdGrenade = Instantiate(ResourceLoader.Ins.Load<Object>("InGameWeapon/Grenade")) as GameObject;
        createdGrenade.transform.position = transform.position;
        // VelocityChange gives a 10 unit per second push along the main camera's view, ignoring
        // the grenade's mass.
        createdGrenade.GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * 10, ForceMode.VelocityChange);
        Invoker.invoke(delegate
        {
            SoundPlayer.Ins.playSound(Constants.ZCSound.GrenadeBoom.ToString());
            GameObject grenadeFx = Instantiate(ResourceLoader.Ins.Load<Object>("Fx/GrenadeExplo")) as GameObject;
            grenadeFx.transform.position = createdGrenade.transform.position;
            Camera.main.gameObject.GetComponent<CameraShake>().ShakeCamera(1.5f, 0.05f);
            //dmg each bad
            BaseZombie[] zm = FindObjectsOfType<BaseZombie>();
            foreach (var item in zm)
            {
                // Squared distances are compared, so 5 * 5 means zombies within 5 units of the
                // grenade take the explosion at 25f.
                if (Vector3.SqrMagnitude(item.transform.position - createdGrenade.transform.position) <= 5 * 5)
                {
                    item.ApplyExplosion(createdGrenade.transform.position, 25f);
                }
            }
            Destroy(createdGrenade);
            Invoker.invoke(delegate
            {
                // The effect object is removed 2 s after the blast, which is 4 s after the throw.
                Destroy(grenadeFx);
            }, 2);
        }, 2);
        return true;
    }

    internal float GetCoolDownTime()
    {
        return coolDownGrenadeLaunch.GetValue();
    }
}
