/*
 * MainBaseHandler sets up the main base scene and binds each configured outpost slot to its
 * transforms under the map. It renders every slot's active saved upgrade and starts a zombie spawn
 * timeline. Each spawned zombie walks from its spawn point through a point mirrored around its
 * group's coordinator to the nearest wall position. Hits reported against the main gate lower the
 * wall HP; at zero the wall sinks and a WallCollapsed event carries the yard path. listSlotsInfo
 * and theWall are static and are filled during Start, so the static helpers depend on a handler
 * having run.
 */
using System.Collections.Generic;
using UnityEngine;
using PassingData;

/// <summary>
/// Binding slot data and slot game object
/// </summary>
public class MainBaseHandler : MonoBehaviour {
    public Transform map;
    static List<SlotLocationInfo> listSlotsInfo; //to bind the info (defined in pr and from game designer)
    /// <summary>
    /// Pairs a configuration slot with its scene transforms; attacheGO holds the upgrade object
    /// currently rendered there so it can be destroyed when replaced.
    /// </summary>
    public class SlotLocationInfo {
        public M_Slot slot;
        public Transform camPosition;
        public Transform camLookPosition;
        public Transform spawnLocation;
        public GameObject attacheGO;
        public Constants.OutPostUpgradeID containUpgradeID;

        public SlotLocationInfo(M_Slot slot, Transform camPos, Transform camLook, Transform spawnLocation) {
            this.slot = slot;
            camPosition = camPos;
            camLookPosition = camLook;
            this.spawnLocation = spawnLocation;
        }
    }

    public BaseZombie testWalker;

    SpawnTimeLineReader spawnReader;
    List<SpawnGroup> listSpawnGroupOnTheMap = new List<SpawnGroup>();
    List<BaseZombie> listZOnScene = new List<BaseZombie>();

    /// <summary>
    /// Every registration made here has a matching removal in OnDestroy.
    /// </summary>
    void Awake() {
        EventManager.RegisterResponse(Constants.ZCEvent.Request_GetAllZombieInMap.ToString(), GetAllZombieInMap);
        EventManager.RegisterResponse(Constants.ZCEvent.Request_IsWallCollapsed.ToString(), ResponseIsWallCollapsed);
        EventManager.registerIfNotRegister(Constants.ZCEvent.PlayerGetHit.ToString(), OnZombieHit);
        EventManager.registerIfNotRegister(
            Constants.ZCEvent.ZombieReachedDestination.ToString(),
            OnZombieReachedDestination);
    }

    void OnDestroy() {
        EventManager.RemoveResponse(Constants.ZCEvent.Request_GetAllZombieInMap.ToString());
        EventManager.RemoveResponse(Constants.ZCEvent.Request_IsWallCollapsed.ToString());
        EventManager.removeListener(Constants.ZCEvent.PlayerGetHit.ToString(), OnZombieHit);
        EventManager.removeListener(Constants.ZCEvent.ZombieReachedDestination.ToString(), OnZombieReachedDestination);
    }

    //SPECICLE: WALL COLLAPSED//
    public Transform wallPositions;
    public Transform failedPoint;
    public Coordinator yardCoord;
    static Transform theWall;
    ACValue wallHP;
    bool isWallFalled;
    List<Vector3> yardPosition;

    /// <summary>
    /// Answer request return obj type is PassingData.Res_IsWallCollapsed
    /// </summary>
    object ResponseIsWallCollapsed(object data) {
        // The yard path is computed from the coordinator on the first request after the collapse
        // and cached in yardPosition; before the collapse only the flag is filled.
        Res_IsWallCollapsed rs = new Res_IsWallCollapsed();
        rs.collapsed = isWallFalled;
        if (isWallFalled) {
            if (yardPosition == null) {
                yardPosition = yardCoord.GetInterPoints(wallPositions);
            }
            rs.nextPositions = yardPosition;
            rs.failedPoint = this.failedPoint.position;
        }
        return rs;
    }

    void OnZombieReachedDestination(object obj) {
        string param = (string)obj;
        // Only the main outpost target is acted on, and only with a log line.
        if(param == Constants.ZombieTargetName_MainOutPost) {
            //GAME OVER
            Debug.Log("Game Over");
        }
    }

    // Use this for initialization
    void Start () {
        // The saved local position is reapplied after reparenting, so the slot root keeps the same
        // local offset under map as it had under its previous parent.
        var tm = Utils.FindDeepChild(map, "MainBaseSlotInfo");
        var savedPos = tm.transform.localPosition;
        tm.transform.SetParent(map);
        tm.transform.localPosition = savedPos;
        listSlotsInfo = GetMainBaseSlotInfo(tm);

        //Render saved
        List<M_Slot> listSlots = Configurator.Ins.GetPlayerMainOutPost().GetListSlots();
        // Slots with no activated saved upgrade render nothing.
        foreach(M_Slot slot in listSlots) {
            PlayerOutPostUpgrade upgradeObj = GetActivePlayerOutPostUpgradeFrom(slot);
            if(upgradeObj != null) {
                RenderUpgradeAtSlotAndDestroyOldOne(upgradeObj, GetSlotInfoFrom(slot));
            }
        }

        {
            // Spawn groups are mark-point tagged objects whose name also contains the spawn-group
            // marker.
            GameObject[] gos = GameObject.FindGameObjectsWithTag(Constants.Tag_MarkPoint);
            foreach(GameObject g in gos) {
                if (g.name.Contains(Constants.Tag_MarkPoint_SpawnGroup)) {
                    listSpawnGroupOnTheMap.Add(g.GetComponent<SpawnGroup>());
                }
            }

            spawnReader = GetComponentInChildren<SpawnTimeLineReader>();
            // The timeline comes from CreateSample, and Play is deferred to a later frame after
            // Init.
            ModelSpawnTimeline time = ModelSpawnTimeline.CreateSample();

            spawnReader.Init(time, OnSpawnZombie);
            Invoker.invokeLaterFrame(() => {
                spawnReader.Play();
            });

            //WALL STATS
            PlayerOutPostUpgrade upgrWall = GetActivePlayerOutPostUpgradeFrom(
                Configurator.Ins.GetPlayerMainOutPost().GetSlot("Wall")
                );
            // Requires an activated upgrade on the slot named "Wall" and at least one matching
            // config; only the first config in the list is used, at the upgrade's startIdx.
            BaseUpgradeCfg.OutPostUpgradeCfg upgrCfg =
                Configurator.Ins.GetListOutPostUpgradeCfgFromSlot(
                    Constants.M_SlotUpgradeType.Wall,
                    upgrWall.upgradeID)[0];
            BaseUpgradeCfg.BasicInfo info = upgrCfg.GetInfo(upgrWall.startIdx);
            // The wall HP is held in an ACValue and read back through GetSecureValue.
            wallHP = ACValue.Create(info.hp);
        }
    }

    void OnSpawnZombie(List<ModelSpawnTimeline.SpawnInfo> listSpawnInfo) {
        // The prefab is loaded once per call and instantiated for every zombie in every spawn
        // entry.
        Object objSkinner = ResourceLoader.Ins.Load<Object>("Characters/Skinner");
        List<Vector3> listPoints = new List<Vector3>();
        foreach (ModelSpawnTimeline.SpawnInfo sp in listSpawnInfo) {
            SpawnGroup spg = FindSpawnGroup(sp.spawnGroupID, this.listSpawnGroupOnTheMap);
            List<Vector3> listSpawnPoint = spg.GetSpawnPoints();
            for (int i = 0; i < sp.count; ++i) {
                // The waypoint list is reused and cleared for each zombie, holding the coordinator
                // point and then the closest wall position.
                listPoints.Clear();
                BaseZombie walker = ((GameObject)Instantiate(objSkinner)).GetComponent<BaseZombie>();
                // Spawn points are chosen with Utils.GetWrapIndex over the zombie index i and the
                // number of points.
                Vector3 spPos = listSpawnPoint[Utils.GetWrapIndex(i, listSpawnPoint.Count)];
                walker.transform.position = spPos;
                Vector3 interPoint = GetCoordPoint(spPos, spg);
                listPoints.Add(interPoint);
                Debug.DrawLine(spPos, interPoint, Color.red, 1000);

                Vector3 closetWall = FindClosetWallPosition(interPoint, wallPositions);
                listPoints.Add(closetWall);
                // The walker's destination is the closest wall position, tagged with the main gate
                // target name that OnZombieHit checks.
                walker.SetMoveInstruction(listPoints, closetWall, Constants.ZombieTargetName_MainGate);

                listZOnScene.Add(walker);
            }
        }
    }

    /// <summary>
    /// Linear scan by squared distance; wallPositions needs at least one child, and on ties the
    /// earlier child wins.
    /// </summary>
    Vector3 FindClosetWallPosition(Vector3 interPoint, Transform wallPositions) {
        float min = float.MaxValue;
        Vector3 closetPoint = wallPositions.GetChild(0).position;
        foreach(Transform t in wallPositions) {
            float sqrMag = Vector3.SqrMagnitude(t.position - interPoint);
            if(sqrMag < min) {
                min = sqrMag;
                closetPoint = t.position;
            }
        }
        return closetPoint;
    }

    SpawnGroup FindSpawnGroup(int spawnGroupID, List<SpawnGroup> listOfSpawnGroups) {
        foreach(SpawnGroup sg in listOfSpawnGroups) {
            // Matching is by the ID's text appearing in the group name, so ID 1 also matches a
            // name containing 12; list order decides, and null comes back when nothing matches.
            if (sg.name.Contains(spawnGroupID + string.Empty)) {
                return sg;
            }
        }
        return null;
    }

    /// <summary>
    /// The signed angle from the group's forward to the spawn point is reapplied around the
    /// coordinator. Example: with forward (0,0,1) and the spawn point 3 units off at (3,0,0), the
    /// cross product has y = 3 &gt; 0, giving +90°. The point is then the coordinator position plus
    /// its forward turned 90° about up, times 3. Without a coordinator the result is Vector3.zero.
    /// </summary>
    Vector3 GetCoordPoint(Vector3 spawnPoint, SpawnGroup spawnGroup) {
        Transform coord = spawnGroup.coordinator;
        Vector3 directionVec = spawnPoint - spawnGroup.transform.position;
        Vector3 point = Vector3.zero;
        if (coord != null) {
            Vector3 cross = Vector3.Cross(spawnGroup.transform.forward, directionVec);
            float angle = Vector3.Angle(spawnGroup.transform.forward, directionVec) * (cross.y > 0 ? 1 : -1);
            point = Quaternion.AngleAxis(angle, Vector3.up) * coord.forward * directionVec.magnitude + coord.position;
        }
        return point;
    }

    void OnZombieHit(object obj) {
        PlayerGetHitInfo gotHit = obj as PlayerGetHitInfo;
        //GETHIT BY WALL BLOCK
        if (gotHit.targetName != string.Empty && 
            gotHit.targetName == Constants.ZombieTargetName_MainGate &&
            isWallFalled == false
            ) {
            // Damage is truncated to int. For example, 100 HP and a 30.7 hit leave 70. Once the
            // wall has fallen, further hits are ignored.
            int remainHp = wallHP.GetSecureValue<int>(1f);
            remainHp -= (int)gotHit.dmg;
            if(remainHp <= 0) {
                remainHp = 0;
                // The collapse runs before the zero HP is stored, and it sets isWallFalled first
                // so later hits stop here.
                CollapsedWall();
            }
            wallHP.SetValue(remainHp);
        }
    }

    void CollapsedWall() {
        isWallFalled = true;
        // theWall is set when a Wall-slot upgrade is rendered; it sinks to local y -5 over one
        // second. The event payload is then built by the request handler, now with the yard path.
        LeanTween.moveLocalY(theWall.gameObject, -5, 1f);
        Res_IsWallCollapsed data = ResponseIsWallCollapsed(null) as Res_IsWallCollapsed;
        EventManager.fire(Constants.ZCEvent.WallCollapsed.ToString(), data);
    }


    //////////////COORDIANTE//////////////////
    static public List<SlotLocationInfo> GetMainBaseSlotInfo(Transform models) { 
        List<SlotLocationInfo> listSlotsInfo = new List<SlotLocationInfo>();
        M_OutPost oupost = Configurator.Ins.GetPlayerMainOutPost();
		foreach (M_Slot slot in oupost.GetListSlots()) {
            // Each slot's transform is found by its slotName anywhere under models, with CamPos
            // and CamLook searched under that transform.
            Transform slotTransform = Utils.FindDeepChild(models, slot.slotName);
            Transform camPos = Utils.FindDeepChild(slotTransform, "CamPos");
            Transform camLook = Utils.FindDeepChild(slotTransform, "CamLook");
            SlotLocationInfo loc = new SlotLocationInfo(slot, camPos, camLook, slotTransform);
            listSlotsInfo.Add(loc);
        }
        return listSlotsInfo;
    }

    static public void RenderUpgradeAtSlotAndDestroyOldOne(PlayerOutPostUpgrade playerUpgr, SlotLocationInfo slotInfo) {
        //RENDER
        string name = "BaseDefense/" + playerUpgr.upgradeID.ToString();
        Object pf = ResourceLoader.Ins.Load<Object>(name);
        GameObject newObj = ((GameObject)Instantiate(pf));
        // The prefab's instantiated world position and lossy scale are reapplied as local values
        // under the slot's spawn location, and local rotation is zeroed.
        Vector3 forcePos = newObj.transform.position;
        Vector3 forceScale = newObj.transform.lossyScale;
        newObj.transform.SetParent(slotInfo.spawnLocation);
        newObj.transform.localPosition = forcePos;
        newObj.transform.localScale = forceScale;
        newObj.transform.localRotation = Quaternion.Euler(Vector3.zero);

        //DESTROY
        if (slotInfo.attacheGO != null) {
            Destroy(slotInfo.attacheGO);
        }
        slotInfo.attacheGO = newObj;

        if(slotInfo.slot.upgradeType == Constants.M_SlotUpgradeType.Wall) {
            theWall = newObj.transform;
        }
    }

    /// <summary>
    /// Returns the first activated upgrade for the slot in save order, or null.
    /// </summary>
    static public PlayerOutPostUpgrade GetActivePlayerOutPostUpgradeFrom(M_Slot slot) {
        foreach(var pu in PlayerSave.Ins.ListPlayerOutPostUpgrade) {
            if(pu.slotID == slot.uniqueID && pu.activated) {
                return pu;
            }
        }
        return null;
    }

    static public List<PlayerOutPostUpgrade> GetPlayerOutPostUpgradeFrom(M_Slot slot) {
        List<PlayerOutPostUpgrade> listUpgrade = new List<PlayerOutPostUpgrade>();
        foreach (var pu in PlayerSave.Ins.ListPlayerOutPostUpgrade) {
            if (pu.slotID == slot.uniqueID) {
                listUpgrade.Add(pu);
            }
        }
        return listUpgrade;
    }

    static public SlotLocationInfo GetSlotInfoFrom(M_Slot slot, List<SlotLocationInfo> listSlotsInfo = null) {
        // Without an explicit list, the static list filled in Start is searched by reference
        // equality on the slot.
        if (listSlotsInfo == null) listSlotsInfo = MainBaseHandler.listSlotsInfo;
        foreach (SlotLocationInfo info in listSlotsInfo) {
            if (info.slot == slot) {
                return info;
            }
        }
        return null;
    }


    /// <summary>
    /// All data is list of BaseZombie
    /// </summary>
    private object GetAllZombieInMap(object paramData) {
        // Returns the live list, to which this class only adds zombies as they spawn.
        return listZOnScene;
    }
}
