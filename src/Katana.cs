/*
 * Katana is a melee weapon built on BaseGun that alternates between two slash animations and runs
 * its hit test and optional slow motion on Invoker timers. PullTrigger picks slash one or two from
 * the current state, then queues four callbacks: re-enable attacks, raycast impact, slow motion
 * and return to idle. Each delay is derived from the clip length divided by modifiAnimSpeed.
 * OnSlashImpact sets performSlowMo on a head hit and OnSlowMotion reads it later, so the impact
 * delay must stay shorter than the slow-motion delay; the ratios 0.54 and 0.62 keep that order.
 */
using UnityEngine;
using System;

public class Katana : BaseGun {
    public Katana() : base() {}
    void Awake() { base.BaseAwake(); }
	
	// Use this for initialization
	void Start () {
        animator = GetComponentInChildren<Animator>();
        ChangeCameraFx();
    }
    
    void ChangeCameraFx() {
        // The player's camera effect may be absent, so the glow colour is only reset to white when
        // one is returned.
        AlphaGlowScreenFx fx = Controller.Ins.GetPlayer().GetCameraFx();
        if(fx != null) {
            fx.glowColorMultiplier = Color.white;
        }
    }

    /// <summary>
    /// The state field picks the next slash, chooses the slash direction at impact and gates
    /// PerformShowDown.
    /// </summary>
    [SerializeField] MeeleeWeaponState state = MeeleeWeaponState.Idle;
    bool canAtk = true;

    /// <summary>
    /// slowMoTime is the delay before the slow-motion callback restores input and time scale;
    /// modifiAnimSpeed divides every clip length, so lowering it stretches all four timers.
    /// </summary>
    float slowMoTime = .75f;
    float modifiAnimSpeed = .35f;
    float ratioSlash1Impact = 0.54f;
    float ratioSlash2Impact = 0.54f;
    float ratioSlash1Slowmo = 0.62f;
    float ratioSlash2Slowmo = 0.62f;

    float slash1Len = 0.458f;
    float slash2Len = 0.5f;
    float katanaReach = 4f;

    protected enum MeeleeWeaponState { None, Atk, Atk2, Atk3, Idle, ShowDown, ShowUp }

    public override bool PerformShowDown() {
        // Putting the weapon down only starts from Idle; in any other state the call returns false
        // and leaves the state alone.
        bool performOk = state == MeeleeWeaponState.Idle;
        if(performOk) {
            animator.SetTrigger("PutDown");
            state = MeeleeWeaponState.ShowDown;
        }
        return performOk;
    }

    public override void PerformShowUp() {
        ChangeCameraFx();
        animator.SetTrigger("PutUp");
        state = MeeleeWeaponState.ShowUp;

        // One second after the put-up trigger, the weapon returns to Idle and refreshes the ammo
        // display.
        Invoker.invoke(() => {
            state = MeeleeWeaponState.Idle;
            NotifyUpdateAmmo();
        }, 1);
    }

    public override void PullTrigger() {
        // canAtk stays false until EnableAtk fires, so presses during a slash are dropped.
        if (!canAtk) return;

        string aniName = "Atk";
        float time = slash1Len;
        float impactRatio = ratioSlash1Impact;
        float slowMoRatio = ratioSlash1Slowmo;
        // A press while in Atk chains into Atk2; a press from any other state, including Atk2,
        // starts slash one again.
        if (state == MeeleeWeaponState.Atk) {
            aniName = "Atk2";
            time = slash2Len;
            state = MeeleeWeaponState.Atk2;
            impactRatio = ratioSlash2Impact;
            slowMoRatio = ratioSlash2Slowmo;
        } else {
            state = MeeleeWeaponState.Atk;
        }
        animator.SetTrigger(aniName);
        canAtk = false;
        Invoker.Remove(EnableAtk);
        // For slash one, 0.458 / 0.35 ≈ 1.309 s until the next attack, with impact at ≈ 0.707 s,
        // slow motion at ≈ 0.811 s and idle at ≈ 2.309 s. Slash two gives ≈ 1.429, 0.771, 0.886
        // and 2.429 s.
        Invoker.invoke(EnableAtk, time / modifiAnimSpeed);
        Invoker.Remove(OnSlashImpact);
        Invoker.Remove(OnSlowMotion);
        Invoker.invoke(OnSlashImpact, time / modifiAnimSpeed * impactRatio);
        Invoker.invoke(OnSlowMotion, time / modifiAnimSpeed * slowMoRatio);

        Invoker.Remove(TurnToIdleState);
        Invoker.invoke(TurnToIdleState, time / modifiAnimSpeed + 1);
    }

    void EnableAtk(object data) {
        canAtk = true;
    }

    void TurnToIdleState(object obj) {
        animator.SetTrigger("Idle");
        state = MeeleeWeaponState.Idle;
    }

    bool performSlowMo = false;
    BaseZombie zombieGetHit;
    void OnSlowMotion(object obj) {
        // The flag is consumed here, so one head hit yields one slow-motion burst.
        if (performSlowMo == false) return;
        performSlowMo = false;

        // The game runs at a tenth of normal speed with HUD input off until the queued callback
        // restores both.
        Time.timeScale = 0.1f;
        IngameHUD.Ins.EnableInput(false);
        Invoker.invoke(() => {
            IngameHUD.Ins.EnableInput(true);
            Time.timeScale = 1;
        }, slowMoTime);
    }

    void OnSlashImpact(object data) {
        RaycastHit hit = new RaycastHit();
        Ray r = new Ray(Camera.main.transform.position, Camera.main.transform.forward);

        // The ray starts at the main camera, reaches 4 units and ignores the "player" layer so the
        // player's own colliders are not hit.
        Physics.Raycast(r, out hit, katanaReach, ~LayerMask.GetMask("player"));
        if (hit.collider != null) {
            GameObject g = Utils.FindSpecialParentTag(hit.collider.gameObject, Constants.Tag_Zombie);
            if (g != null) {
                zombieGetHit = g.GetComponent<BaseZombie>();
                // Hitting an already dead zombie returns before damage is applied or slow motion
                // is armed.
                if (zombieGetHit.IsDead()) {
                    return;
                }

                HitInfo hif = new HitInfo();
                hif.damage = 100;
                hif.rayCastInfo = hit;

                // Only a head hit arms slow motion; the flag is read later by OnSlowMotion.
                if(zombieGetHit.GetHitLimp(hif.rayCastInfo.collider) == Constants.HitLimp.Head) {
                    performSlowMo = true;
                }


                Vector3 force = Vector3.zero;
                float ramdomMul = UnityEngine.Random.Range(25f, 60f);
                // Atk means slash one, which pushes along -transform.right; any other state pushes
                // along +transform.right. The push is scaled by a random factor from 25 to 60.
                if (state == MeeleeWeaponState.Atk) {
                    hif.slashType = HitInfo.MeleeSlashType.RightToLeft;
                    force = -transform.right;
                } else {
                    hif.slashType = HitInfo.MeleeSlashType.LeftToRight;
                    force = transform.right;
                }

                hif.AddTagData(HitInfo.bulletForce, force * ramdomMul);

                zombieGetHit.GetHitBySlash(hif);
            }
        }
    }

    public override Constants.ZCWeapon GetWeaponName() {
        return Constants.ZCWeapon.Katana;
    }
}
