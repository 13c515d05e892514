using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A turret of the base: it hits the nearest living zombie within its reach fireRate times a second, with the
/// damage and fire rate of its slot's active upgrade at its level.
/// </summary>
public class Turrel : MonoBehaviour
{
    public float reach;

    private float dmg;
    private float fireRate;
    private float elapse;

    private void Start()
    {
        // The model is rendered under its slot's transform, which is named after the slot.
        M_Slot slot = Configurator.Ins.GetPlayerMainOutPost().GetSlot(transform.parent.name);
        PlayerOutPostUpgrade upgrTurrel = MainBaseHandler.GetActivePlayerOutPostUpgradeFrom(slot);
        BaseUpgradeCfg.OutPostUpgradeCfg upgrCfg =
            Configurator.Ins.GetListOutPostUpgradeCfgFromSlot(slot.upgradeType, upgrTurrel.upgradeID)[0];
        BaseUpgradeCfg.BasicInfo info = upgrCfg.GetInfo(upgrTurrel.startIdx);
        dmg = info.dmg;
        fireRate = info.fireRate;
    }

    private void Update()
    {
        // The time past a hit's due counts toward the next one, so the hits keep to fireRate a second.
        elapse += Time.deltaTime;
        // Only the base defence's handler answers, so the turret stays still on the base upgrade screen.
        List<BaseZombie> zombies = EventManager.Request<List<BaseZombie>>(
            Constants.ZCEvent.Request_GetAllZombieInMap.ToString(), null);
        if (elapse < 1 / fireRate || zombies == null)
        {
            return;
        }
        BaseZombie nearest = null;
        float min = reach * reach;
        foreach (BaseZombie zombie in zombies)
        {
            // Zombies that reached the failed point are destroyed but stay in the handler's list.
            if (zombie == null || zombie.IsDead())
            {
                continue;
            }
            float sqrMag = Vector3.SqrMagnitude(zombie.transform.position - transform.position);
            if (sqrMag <= min)
            {
                min = sqrMag;
                nearest = zombie;
            }
        }
        if (nearest == null)
        {
            // Kept ready: the first zombie to come within reach is hit at once.
            elapse = 1 / fireRate;
            return;
        }
        nearest.GetHitByTurrel(dmg);
        elapse -= 1 / fireRate;
    }
}
