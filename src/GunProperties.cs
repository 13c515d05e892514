/*
 * Carries a gun's settings between its parts. BulletTracer writes the latest shot's ray and hit
 * into ray and rayCastHit on the same instance.
 */
using UnityEngine;

public class GunProperties
{
    public Constants.ZCWeapon gun;
    public float fireRate;
    public int clipSize;
    public float dmg;

    public float recoil;
    public float reloadTime;
    public float reloadSpeed;
    public float shootSpeed;
    public float accuracyPerShot;
    public float canvasW;
    public float canvasH;

    public Camera fpsCamera;

    public Ray ray;

    public RaycastHit rayCastHit;
}
