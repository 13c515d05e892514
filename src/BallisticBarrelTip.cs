/*
 * Draws the visible effects of a shot at the muzzle: a brief flare, a short fading tracer line
 * along the aim ray, and a bullet hole where the shot struck a surface other than a zombie. It
 * reacts only to OnBulletThroughFilter and BulletHitWall events from its own weapon. Start pools 5
 * line objects and 15 hole objects. Each one taken is handed back later: a line after its 0.2 s
 * fade, a hole after 5 s.
 */
using UnityEngine;

public class BallisticBarrelTip : MonoBehaviour
{
    private GameObject flareGO;

    private Object resBullet;
    private Object resBulletHole;
    /// <summary>
    /// Color.blue marks "not yet captured". The first shot copies the pooled line's end color here,
    /// and ReuseBullet writes it back so a returned line no longer carries the faded color.
    /// </summary>
    private Color originalLineColor = Color.blue;

    private bool renderBallisticBullet = true;
    private LineRenderer currentLineRenderer;

    // Use this for initialization
    private void Start()
    {
        flareGO = Instantiate(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.GunFlare.ToString())) as GameObject;
        flareGO.transform.SetParent(transform);
        flareGO.transform.localPosition = Vector3.zero;
        flareGO.transform.localScale = Vector3.one;
        flareGO.SetActive(false);

        resBullet = ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.BulletLine.ToString());
        resBulletHole = ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.BulletHole.ToString());
        Pool.initPool(resBullet, 5);
        Pool.initPool(resBulletHole, 15);
        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletThroughFilter.ToString(), OnBulletThroughFilter);
        EventManager.registerIfNotRegister(Constants.ZCEvent.BulletHitWall.ToString(), OnBulletHitWall);
    }

    public void RenderBullet(bool render)
    {
        renderBallisticBullet = render;
    }

    private void OnBulletHitWall(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        GunProperties gunProp = EventMessage.GetGunProp(obj);
        if (gunProp.rayCastHit.collider != null)
        {
            GameObject bulletHoleSpawned = Pool.getGameObject(resBulletHole);
            // The 0.01 offset along the surface normal lifts the hole just off the surface.
            // Looking at a point one unit out along the normal turns the hole's forward axis to
            // match that normal.
            bulletHoleSpawned.transform.position = gunProp.rayCastHit.point + gunProp.rayCastHit.normal * 0.01f;
            bulletHoleSpawned.transform.LookAt(gunProp.rayCastHit.point + gunProp.rayCastHit.normal);
            Invoker.invoke(delegate (object goToReused)
            {
                Pool.putBackInPool(resBulletHole, goToReused as GameObject);
            }, 5, bulletHoleSpawned);

            // Parenting to the hit collider makes the hole follow that object if it moves.
            bulletHoleSpawned.transform.SetParent(gunProp.rayCastHit.collider.transform);
        }
    }

    private void OnBulletThroughFilter(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        //RenderFlare
        flareGO.SetActive(true);
        // The flare is hidden again on a later frame, so each shot flashes only briefly.
        Invoker.invokeLaterFrame(() => flareGO.SetActive(false));
        if (renderBallisticBullet)
        {
            //RenderBullet

            Ray ray = (Ray)((obj as EventMessage).data);
            // The ray starts at the aim camera, not at the tip. The line therefore runs from the
            // muzzle to a point 5 units along the aim direction.
            Vector3 p2 = ray.origin + ray.direction * 5;

            currentLineRenderer = Pool.getGameObject(resBullet).GetComponent<LineRenderer>();
            if (originalLineColor == Color.blue)
            {
                originalLineColor = new Color(currentLineRenderer.endColor.r, currentLineRenderer.endColor.g, currentLineRenderer.endColor.b, currentLineRenderer.endColor.a);
            }
            currentLineRenderer.SetPositions(new Vector3[] {
                transform.position,
                p2
            });

            // The end color tweens to the start color over 0.2 s, then the line returns to the
            // pool. The tween keeps its own line, as a newer shot replaces currentLineRenderer.
            LineRenderer line = currentLineRenderer;
            LeanTween.value(currentLineRenderer.gameObject, delegate (Color color)
            {
                line.endColor = color;
            }, currentLineRenderer.endColor, currentLineRenderer.startColor, .2f)
             .setOnComplete(delegate (object bulletToReused)
             {
                 ReuseBullet(bulletToReused as LineRenderer);
             }, currentLineRenderer);
        }
    }

    private void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.OnBulletThroughFilter.ToString(), OnBulletThroughFilter);
        EventManager.removeListener(Constants.ZCEvent.BulletHitWall.ToString(), OnBulletHitWall);
    }

    private void ReuseBullet(LineRenderer bulletToReused)
    {
        Pool.putBackInPool(resBullet, bulletToReused.gameObject);
        bulletToReused.endColor = originalLineColor;
    }
}
