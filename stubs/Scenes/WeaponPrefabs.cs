// Stand-in for the Unity editor's weapon prefabs: the guns in hand, the katana, the grenade and their effects.
using UnityEngine;
using UnityEngine.UI;

public static class WeaponPrefabs
{
    public static void Register()
    {
        Gun<GunM4A1>("M4A1_WithHand");
        Gun<GunM4A1VIP>("M4A1VIP_WithHand");
        Gun<GunGlock>("Glock_WithHand");
        Gun<GunKSG>("KSG_WithHand");
        Gun<GunP90>("P90_WithHand");
        Gun<GunP90VIP>("P90VIP_WithHand");
        Gun<GunAK47>("AK47_WithHand");
        Gun<GunAK47VIP>("AK47VIP_WithHand");
        Gun<GunTesla>("Tesla_WithHand");
        Assets.AddPrefab("InGameWeapon/Katana", () =>
        {
            GameObject katana = Node.Add(null, "Katana");
            katana.transform.localPosition = new Vector3(0.3f, -0.5f, 0.6f);
            GameObject model = Node.Add(katana.transform, "Model");
            model.AddComponent<Animator>();
            model.AddComponent<MeshRenderer>();
            katana.AddComponent<Katana>();
            return katana;
        });
        Assets.AddPrefab("InGameWeapon/Grenade", () => Node.Add<Rigidbody>(null, "Grenade").gameObject);
        Assets.AddPrefab("Misc/GunFlare", () => Node.Add(null, "GunFlare"));
        Assets.AddPrefab("Misc/BulletLine", () => Node.Add<LineRenderer>(null, "BulletLine").gameObject);
        Assets.AddPrefab("Misc/BulletHole", () => Node.Add(null, "BulletHole"));
        Assets.AddPrefab("Misc/Fx_CameraBlood", () => Node.Add<Image>(null, "Fx_CameraBlood").gameObject);
        Assets.AddPrefab("Fx/GrenadeExplo", () => Node.Add(null, "GrenadeExplo"));
        Assets.AddPrefab("Fx/HeadShot", () => Node.Add<Image>(null, "HeadShot").gameObject);
        Assets.AddPrefab("Fx/ZombieBlood", () => Node.Add(null, "ZombieBlood"));
    }

    // A gun held in hand: the gun (tagged weapon) over its receiver and clip, its barrel and the barrel's tip.
    static void Gun<T>(string name) where T : BaseGun
    {
        Assets.AddPrefab("Misc/" + name, () =>
        {
            GameObject gun = Node.Add(null, name);
            gun.tag = "weapon";
            Animator animator = gun.AddComponent<Animator>();
            Node.Add<BallisticReceiver>(gun.transform, "Receiver");
            Node.Add<GunClip>(gun.transform, "Clip");
            Node.Add<MeshRenderer>(gun.transform, "Model");
            GameObject barrel = Node.Add(gun.transform, "Barrel");
            barrel.transform.localPosition = new Vector3(0, 1.4f, 0.5f);
            barrel.AddComponent<BarrelFilter>();
            barrel.AddComponent<BulletTracer>();
            Transform tip = Node.Add<BallisticBarrelTip>(barrel.transform, "Tip").transform;
            tip.localPosition = new Vector3(0, 0, 0.5f);
            GameObject laser = Node.Add(tip, "Laser");
            laser.AddComponent<LineRenderer>();
            laser.AddComponent<LaserRay>();
            if (typeof(T) == typeof(GunM4A1VIP))
                Node.Add<GrenadeLauncher>(gun.transform, "Launcher").transform.localPosition = new Vector3(0, 1.3f, 0.6f);
            if (typeof(T) == typeof(GunAK47VIP))
            {
                animator.AddEvent("Reload", 0.5f, "OnAnimReloadClipOut");
                animator.AddEvent("Reload", 1.2f, "OnAnimReloadClipIn");
                animator.AddEvent("Reload", 1.8f, "OnAnimReloadDeploy");
            }
            gun.AddComponent<T>();
            return gun;
        });
    }
}
