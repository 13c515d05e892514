using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the chosen map's waves at the level's spawn points (its children) once the player taps to start. A wave
/// ends when its own zombies are all dead or gone; the next comes after the wave delay; after the last the mission
/// succeeds. The mission fails when the player dies.
/// </summary>
public class WalkerSpawner : MonoBehaviour
{
    public static WalkerSpawner Ins;

    readonly List<BaseZombie> wave = new List<BaseZombie>();
    MapDataParser.SpawnData spawnData;
    int waveIdx = -1;
    int spawned;
    bool inWave;
    bool over;

    void Awake()
    {
        Ins = this;
    }

    public void Begin()
    {
        spawnData = Controller.Ins.GetChooseMap().spawnData;
        SpawnWave(0);
    }

    void SpawnWave(int idx)
    {
        waveIdx = idx;
        wave.Clear();
        MapDataParser.Wave w = spawnData.waves[idx];
        Spawn("Walker", w.walker);
        Spawn("Skinner", w.skinner);
        Spawn("Boomer", w.boomer);
        Spawn("Swat", w.swat);
        Spawn("Creeper", w.creeper);
        Spawn("Witcher", w.witcher);
        Spawn("Nemesis", w.nemesis);
        Spawn("Bat", w.bat);
        inWave = true;
    }

    void Spawn(string type, int count)
    {
        Transform player = Controller.Ins.GetPlayer().transform;
        for (int i = 0; i < count; i++)
        {
            Transform point = transform.GetChild(Utils.GetWrapIndex(spawned++, transform.childCount));
            GameObject go = (GameObject)Instantiate(ResourceLoader.Ins.Load<Object>("Characters/" + type, true));
            go.transform.position = point.position;
            go.transform.rotation = point.rotation;
            BaseZombie zombie = go.GetComponent<BaseZombie>();
            zombie.SetInitHP(Mathf.Round(zombie.GetCurrentHP() * spawnData.hitPointMul));
            zombie.SetTargetAndMove(player, player);
            wave.Add(zombie);
        }
    }

    void Update()
    {
        if (waveIdx < 0 || over)
            return;
        if (Controller.Ins.GetPlayer().IsDead())
        {
            over = true;
            Controller.Ins.EndMission(false);
            return;
        }
        if (!inWave || !wave.TrueForAll(z => z == null || z.IsDead()))
            return;
        inWave = false;
        if (waveIdx == spawnData.waves.Count - 1)
        {
            over = true;
            Controller.Ins.EndMission(true);
            return;
        }
        EventManager.fire(Constants.ZCEvent.EndWave.ToString());
        Invoker.invoke(() =>
        {
            if (this != null && !over)
                SpawnWave(waveIdx + 1);
        }, Configurator.Ins.GetWaveDelay());
    }
}
