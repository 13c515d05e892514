/*
 * Draws an aim laser that follows the weapon's current spread without adding to it. Every 0.05 s
 * it sends RequestGetAimRay, and it draws each matching ResponseGetAimRay as a 5-unit line from
 * its own position along the ray.
 */
using UnityEngine;

public class LaserRay : MonoBehaviour
{
    private LineRenderer laser;
    private float aimElapse;

    // Use this for initialization
    private void Start()
    {
        laser = GetComponent<LineRenderer>();
        EventManager.registerIfNotRegister(Constants.ZCEvent.ResponseGetAimRay.ToString(), DrawAimRay);
        // The LineRenderer shares this GameObject, so hiding it also stops Update and its requests
        // until TurnLaser(true).
        laser.gameObject.SetActive(false);
    }

    public void TurnLaser(bool on)
    {
        laser.gameObject.SetActive(on);
    }

    // Update is called once per frame
    private void Update()
    {
        aimElapse += Time.deltaTime;
        if (aimElapse >= 0.05f)
        {
            aimElapse = 0;
            EventManager.fire(Constants.ZCEvent.RequestGetAimRay.ToString(), EventMessage.Create(transform));
        }
    }

    private void DrawAimRay(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }
        Ray ray = (Ray)((obj as EventMessage).data);
        laser.SetPosition(0, transform.position);
        laser.SetPosition(1, ray.origin + ray.direction * 5);
    }

    private void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.ResponseGetAimRay.ToString(), DrawAimRay);
    }
}
