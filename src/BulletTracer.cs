/*
 * Casts each shot's aim ray into the scene and forwards the result. It keeps the GunProperties
 * from GunInitialize, and for every OnBulletThroughFilter from its weapon it writes the ray and
 * hit into that same object and fires it on as OnBulletThroughTracer.
 */
using UnityEngine;

public class BulletTracer : MonoBehaviour
{
    private int collideLayer;
    private GunProperties gunProp;
    private readonly int maxDst = 1000;

    // Use this for initialization
    private void Start()
    {
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletThroughFilter.ToString(), OnBulletThroughFilter);
        EventManager.registerIfNotRegister(Constants.ZCEvent.GunInitialize.ToString(), OnGunInitialize);
    }

    public void Init(int collideLayer)
    {
        this.collideLayer = collideLayer;
    }

    private void OnGunInitialize(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        EventMessage eventMsg = obj as EventMessage;
        gunProp = eventMsg.data as GunProperties;
    }

    private void OnBulletThroughFilter(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        Ray ray = (Ray)((obj as EventMessage).data);
        RaycastHit hit = new RaycastHit();
        // The return value is ignored. On a miss within 1000 units, hit stays default with a null
        // collider, which later handlers check.
        Physics.Raycast(ray, out hit, maxDst, collideLayer);

        gunProp.ray = ray;
        gunProp.rayCastHit = hit;
        EventManager.fire(Constants.ZCEvent.OnBulletThroughTracer.ToString(), EventMessage.Create(transform, gunProp));
    }

    private void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.OnBulletThroughFilter.ToString(), OnBulletThroughFilter);
        EventManager.removeListener(Constants.ZCEvent.GunInitialize.ToString(), OnGunInitialize);
    }
}
