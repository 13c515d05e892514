// Stand-in for the Unity editor's level scenes (one a map): the player with its camera and grenade thrower, a wall in
// front of it, the ground, the zombies' spawn and fly points, and the battle HUD with every field and named child
// IngameHUD uses.
using UnityEngine;
using UnityEngine.UI;

public static class LevelScene
{
    public static void Build()
    {
        Transform container = BuildPlayer();

        GameObject wall = Node.Add(null, "Wall");
        wall.layer = LayerMask.NameToLayer("wall");
        wall.transform.position = new Vector3(0, 0, 30);
        wall.AddComponent<BoxCollider>().size = new Vector3(60, 40, 1);

        BuildGround();
        BuildHUD(container);
        BuildMarks();
    }

    public static Transform BuildPlayer()
    {
        Transform container = Node.Add<Player>(null, "PlayerContainer").transform;
        Node.Add(container, "Player");
        GameObject cam = Node.Add(container, "Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AlphaGlowScreenFx>();
        cam.AddComponent<CameraShake>();
        GameObject thrower = Node.Add(container, "GrenadeThrower");
        thrower.AddComponent<GrenadeLauncher>();
        container.GetComponent<Player>().grenadeThrower = thrower.AddComponent<GrenadeThrower>();
        thrower.SetActive(false);
        return container;
    }

    // The ground the zombies walk on and a grenade lands on: a box whose top is at their feet, 1.3 below the camera.
    public static void BuildGround()
    {
        GameObject ground = Node.Add(null, "Ground");
        ground.transform.position = new Vector3(0, -1.8f, 15);
        ground.AddComponent<BoxCollider>().size = new Vector3(60, 1, 50);
    }

    // The zombies' marks on the ground below the camera: the spawn points in a row straight ahead of the player (the
    // WalkerSpawner's children), and the bat's fly points, flown in name order.
    static void BuildMarks()
    {
        Transform spawner = Node.Add<WalkerSpawner>(null, "WalkerSpawner").transform;
        foreach (float z in new[] { 10f, 11.5f, 13f, 14.5f, 16f })
            Node.Add(spawner, "SpawnPoint").transform.position = new Vector3(0, -1.3f, z);
        Vector3[] flyPoints = { new Vector3(-3, 1, 10), new Vector3(2, 0.5f, 6), new Vector3(0, 0, 2) };
        for (int i = 0; i < flyPoints.Length; i++)
        {
            GameObject mark = Node.Add(null, Constants.Tag_MarkPoint_BatFlyPoint + i);
            mark.tag = Constants.Tag_MarkPoint;
            mark.transform.position = flyPoints[i];
        }
    }

    public static void BuildHUD(Transform aimTarget)
    {
        GameObject go = Node.Add(null, "IngameHUD");
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
        IngameHUD hud = go.AddComponent<IngameHUD>();
        Transform t = go.transform;
        Transform fx = Node.Add(t, "Fx").transform;
        Node.Add<Image>(fx, "Flare");
        Node.Add<Image>(fx, "Blood");
        Transform crossHair = Node.Add(t, "CrossHair").transform;
        foreach (string arm in new[] { "Left", "Right", "Top", "Bottom" })
            Node.Add<Image>(crossHair, arm);
        Node.Button(t, "btnBack");
        Node.Add<FPSAimInput>(t, "AimInput").aimTarget = aimTarget;

        hud.rightCornerBlock = Node.Button(t, "rightCornerBlock");
        hud.txtMissionInfo = Node.Add(t, "txtMissionInfo").transform;
        Label(hud.txtMissionInfo, "CText");
        hud.txtMissionInfo.gameObject.SetActive(false);
        hud.bloodyCamera = Node.Add(t, "bloodyCamera").transform;
        hud.bloodyCamera.gameObject.SetActive(false);
        hud.btnFire = Node.Add<HoldDownableButton>(t, "btnFire");
        hud.btnReload = Node.Add<HoldDownableButton>(t, "btnReload");
        hud.btnChangeWeapon = Node.Add<HoldDownableButton>(t, "btnChangeWeapon");
        hud.btnAim = Node.Button(t, "btnAim");
        hud.btnGrenade = Node.Button(t, "btnGrenade");
        hud.txtGrenade = Label(hud.btnGrenade.transform, "txtGrenade");
        hud.btnGrenadeLaunch = Node.Button(t, "btnGrenadeLaunch");
        hud.btnGrenadeLaunch.gameObject.AddComponent<Image>();
        hud.btnGrenadeLaunch.gameObject.AddComponent<RadialFill>();
        hud.btnMedkit = Node.Button(t, "btnMedkit");
        hud.txtMedkit = Label(hud.btnMedkit.transform, "txtMedkit");
        hud.btnBuyAmmo = Node.Button(t, "btnBuyAmmo");
        hud.btnPause = Node.Button(t, "btnPause");
        hud.lockHUD = Node.Add(t, "lockHUD");
        hud.lockHUD.SetActive(false);
        hud.HPAndArmor = Node.Add(t, "HPAndArmor").transform;
        hud.hpSlider = Node.Add<Slider>(hud.HPAndArmor, "hpSlider");
        hud.armorSlider = Node.Add<Slider>(hud.HPAndArmor, "armorSlider");
        hud.txtAmmo1 = Label(t, "txtAmmo1");
        hud.txtAmmo2 = Label(t, "txtAmmo2");
        hud.outOfAmmo = Label(t, "outOfAmmo", "Out of ammo");
        hud.outOfAmmo.gameObject.SetActive(false);
        hud.topGunIcon = Node.Add(t, "topGunIcon").transform;
        hud.imgGunIcon = Node.Add<Image>(hud.topGunIcon, "imgGunIcon");
        hud.imgInf = Node.Add<Image>(t, "imgInf");
        hud.trainingLife = Node.Add(t, "trainingLife").transform;
        Transform lives = Node.Add(hud.trainingLife, "List").transform;
        for (int i = 0; i < 3; i++)
            Node.Add<Toggle>(lives, "Life");
        hud.trainingLife.gameObject.SetActive(false);
    }

    static CText Label(Transform parent, string name, string text = "")
    {
        return Node.Text(parent, name, text).gameObject.AddComponent<CText>();
    }
}
