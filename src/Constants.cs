/// <summary>
/// The game's enums and fixed names: tags, object-name fragments, target names and resource paths.
/// </summary>
public static class Constants
{
    /// <summary>
    /// CreateHitInfoFrom passes this tag to Utils.FindSpecialParentTag with the hit collider's
    /// object. A match marks the hit as a zombie hit with a bullet push.
    /// </summary>
    public const string Tag_Zombie = "Zombie";
    public const string Tag_ZombieVulnerableSpot = "ZombieVulnerableSpot";
    public const string Tag_MarkPoint = "MarkPoint";
    public const string Tag_MarkPoint_BatFlyPoint = "BatFlyPoint";
    public const string Tag_MarkPoint_SpawnGroup = "SpawnGroup";
    public const string ZombieTargetName_MainGate = "MainGate";
    public const string ZombieTargetName_MainOutPost = "MainOutPost";
    public const string ResPath_WireframeMaterial = "Materials/Wireframe";
    public const float minDistanceBeetweenCrossHaire = 20f;

    /// <summary>
    /// Members are used by name through ToString() as EventManager keys, so ZCEvent.BuyAmmo fires
    /// and is heard as "BuyAmmo". Renaming a member changes the key, and the firing side and the
    /// listening side must use the same member.
    /// </summary>
    public enum ZCEvent
    {
        /// <summary>
        /// The later members count up from here, so AK47VIP_Reload is 1 and AmmoSufficent is 2.
        /// </summary>
        None = 0,
        AK47VIP_Reload,
        AmmoSufficent,
        BulletHitHead,
        BulletHitWall,
        BuyAmmo,
        ClipNeedToReload,
        EndWave,
        FirstTimePlay,
        GunClipReloaded,
        GunHit,
        GunHit2,
        GunInitialize,
        GunPullTrigger,
        GunReleaseTrigger,
        GunRequestReload,
        NemesisSpawned,
        Nemesis_CameraManFlewedBack,
        NextPopup,
        OnBulletLoadToReceiver,
        OnBulletThroughFilter,
        OnBulletThroughTracer,
        OnBulletToBarrel,
        OnChooseLevel,
        OnGunReloaded,
        OnMissionSuccess,
        OnOneSecond,
        OnPressPause,
        OnPressSetting,
        OnQuickPlay,
        OnReceiverOutOfBullet,
        OnSceneLoaded,
        OnboughtSaleOffTesla,
        OutOfAmmo,
        PlayerGetHit,
        RankUp,
        RequestBulletLoadToReceiver,
        RequestGetAimRay,
        Request_GetAllZombieInMap,
        Request_IsWallCollapsed,
        ResourceLoaded,
        ResponseGetAimRay,
        RewardVideoAvailable,
        TestEvent,
        ThrowGrenade,
        ToArchievement,
        ToCouponScene,
        ToInviteFriendScene,
        UI_Click_GunInShop,
        UI_Click_TopMenuBack,
        UI_Click_WeaponShop,
        UI_Click_Yes_BuyBoost,
        UI_Click_Yes_BuyItem,
        UI_ToMainBase,
        UI_ToMainBaseDefense,
        UI_ToQuestScene,
        UI_ToStoreScene,
        UI_ToTraining,
        UpdateAmmo,
        UpdateGunFireFx,
        UseMedKit,
        WallCollapsed,
        ZombieDie,
        ZombieReachedDestination,
    }

    public enum ZCWeapon
    {
        /// <summary>
        /// ArmPlayer uses None for the second gun when only one gun is equipped. The guns count up
        /// from M4A1 as 1 to Katana as 10.
        /// </summary>
        None = 0,
        M4A1,
        M4A1VIP,
        Glock,
        KSG,
        P90,
        P90VIP,
        AK47,
        AK47VIP,
        Tesla,
        Katana,
    }

    public enum ZCSound
    {
        None = 0,
        AK47_Fire,
        AK47_ReloadClipIn,
        AK47_ReloadClipOut,
        AK47_ReloadDeploy,
        BatDie,
        Boomer_Die,
        ChooseWeapon,
        GrenadeBoom,
        M4A1_GreLaunch,
        OutOfAmmo,
        Tesla_Fire1,
        Tesla_Fire2,
        Tesla_Fire3,
        Tesla_Fire4,
        ZombieDieNormal,
    }

    public enum ZCResName
    {
        None = 0,
        AK47VIP_WithHand,
        AK47_WithHand,
        BulletHole,
        BulletLine,
        Fx_CameraBlood,
        Glock_WithHand,
        GunFlare,
        GunInShop,
        KSG_WithHand,
        LevelChoose,
        M4A1VIP_WithHand,
        M4A1_WithHand,
        P90VIP_WithHand,
        P90_WithHand,
        Tesla_WithHand,
    }

    public enum ZCZombie
    {
        None = 0,
        Bat,
        Boomer,
        Nemesis,
        Walker,
        Skinner,
        Swat,
        Creeper,
        Witcher,
    }

    public enum HitLimp
    {
        None = 0,
        /// <summary>
        /// CanPerformSlowMo starts the slow-motion kill only when the zombie reports this limb for
        /// the hit collider.
        /// </summary>
        Head,
        Body,
        LeftHand,
        RightHand,
        LeftLeg,
        RightLeg,
    }

    /// <summary>
    /// Grenade and Medkit have the same values here as in ItemID, 1 and 2.
    /// </summary>
    public enum Item
    {
        None = 0,
        Grenade,
        Medkit,
    }

    public enum ItemID
    {
        None = 0,
        Grenade,
        Medkit,
        BoostDamage,
        BoostFireRate,
        /// <summary>
        /// GetCouponBonusAmount maps these three coupons to shares of 0.1, 0.2 and 0.3.
        /// GetListPlayerCouponItems keeps only items with one of these three IDs.
        /// </summary>
        CouponMoney10,
        CouponMoney20,
        CouponMoney30,
    }

    public enum OutPostUpgradeID
    {
        None = 0,
        Wall1,
        Wall2,
        Turrel1,
        Turrel2,
    }

    /// <summary>
    /// There is no None member, so a default value is Wall (0). The same holds for WeaponType,
    /// which defaults to Range, and BoostItem, which defaults to InfiniteBullet.
    /// </summary>
    public enum M_SlotUpgradeType
    {
        Wall,
        Turrel,
    }

    public enum WeaponType
    {
        Range,
        /// <summary>
        /// OnBuyAmmo buys no bullets when Mapping.GetWeaponType gives Melee for the gun in hand.
        /// </summary>
        Melee,
    }

    public enum BoostItem
    {
        /// <summary>
        /// Boosts.isInfinitedBullet reads this kind of boost through PlayerSave. ReloadPlayerGun
        /// then hands over every missing bullet without taking any from the reserve.
        /// </summary>
        InfiniteBullet,
        NoReload,
        X2Dollar,
        X2Exp,
        Damage,
        FireRate,
    }
}
