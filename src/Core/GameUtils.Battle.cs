using UnityEngine;

public partial class GameUtils
{
    /// <summary>
    /// A shot's hit: the gun's damage, ray and raycast hit; a hit on a zombie is tagged with it
    /// and with the push of the bullet, along the ray and as strong as the damage.
    /// </summary>
    public static HitInfo CreateHitInfoFrom(GunProperties gunProp)
    {
        HitInfo hitInfo = new HitInfo();
        hitInfo.damage = gunProp.dmg;
        hitInfo.ray = gunProp.ray;
        hitInfo.rayCastInfo = gunProp.rayCastHit;
        hitInfo.hitGun = gunProp.gun;
        if (gunProp.rayCastHit.collider != null)
        {
            GameObject zombie = Utils.FindSpecialParentTag(gunProp.rayCastHit.collider.gameObject, Constants.Tag_Zombie);
            if (zombie != null)
            {
                hitInfo.AddTagData(HitInfo.bulletForce, gunProp.ray.direction * gunProp.dmg);
                hitInfo.AddTagData(HitInfo.hitZombie, zombie);
            }
        }
        return hitInfo;
    }
}
