/*
 * Shared base for zombie enemies. It keeps hit points, reacts to gun hits broadcast through
 * EventManager and to direct slash, turret and explosion hits, and on death switches the body from
 * animation to ragdoll physics. A subclass must call BaseStart from its Start to cache
 * rigidbodies, animator, agent and weak spots and to subscribe to the gun-hit and wall-collapse
 * events, which OnDestroy removes. Damage goes through LostHP, and death means hp is exactly zero.
 * Movement follows a waypoint list set by SetMoveInstruction and advanced in Update when the agent
 * reports arrival.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.AI;

public abstract class BaseZombie : MonoBehaviour {

	/// <summary>
	/// Children tagged as vulnerable spots, filled in BaseStart; slash and gun hits on these deal
	/// double damage.
	/// </summary>
	List<GameObject> listWeakSpot = new List<GameObject>();

	protected float hp = 100;
	protected float initHP = 100;
	protected float dmg = 10;
	protected Rigidbody[] rids;

	protected Animator animator;
	protected NavMeshAgent agent;

	float accumHPLost;
	bool isAccumHPLost;
	/// <summary>
	/// Last HitInfo received by OnGunHit; DeadByGun reads it for the blood point and the death
	/// animation, so it must be set before DeadByGun runs.
	/// </summary>
	HitInfo currentHitInfo;

	public abstract Constants.ZCZombie GetZombieType ();
	protected abstract void PerformDeadAnim(HitInfo hitInfo);

	/// <summary>
	/// Example: damage 30 on a weak spot removes 60, taking hp from 100 to 40; a hit on an already
	/// dead zombie is ignored.
	/// </summary>
	public void GetHitBySlash(HitInfo hitInfo){
		if(IsDead()) {
			return;
		}

		Constants.HitLimp hitLimp = GetHitLimp(hitInfo.rayCastInfo.collider);

		if (IsWeakSpot (hitInfo.rayCastInfo.collider.gameObject)) {
			LostHP(hitInfo.damage * 2);
		} else {
			LostHP(hitInfo.damage);
		}

		TesterComp.Ins.AfterZombieGetHit(this);

		if (IsDead ()) {
			PlayDeadSound ();
			// The ragdoll is switched on before the head is cloned and the force is added, so the
			// physics acts on non-kinematic bodies. Nemesis keeps its body and plays its death.
			if (GetZombieType () != Constants.ZCZombie.Nemesis)
				EnableRagDoll (rids, true);
			else
				PerformDeadAnim (hitInfo);
			InterpolateRidBody (RigidbodyInterpolation.Interpolate);
			if (hitLimp == Constants.HitLimp.Head) {
				HideLimp (hitLimp);
				// The cloned head gets an upward impulse of 3 and a torque around the hit
				// direction turned 90 degrees about Y, scaled by a random 0.5 to 1. It is
				// unparented a frame later and destroyed after 5 seconds.
				GameObject head = CloneHeadForChopOff ();
				if (head != null) {
					Rigidbody rid = head.GetComponent<Rigidbody> ();
					rid.isKinematic = false;
					rid.AddForce (Vector3.up * 3, ForceMode.Impulse);
					float t = UnityEngine.Random.Range (0.5f, 1);
					Quaternion rot = Quaternion.Euler (0,90,0);
					// This cast assumes tagData holds a bulletForce entry.
					Vector3 hitDir = (Vector3)hitInfo.tagData [HitInfo.bulletForce];
					Vector3 dir = rot * hitDir.normalized;
					rid.AddTorque (dir * t, ForceMode.Impulse);
					Invoker.invokeLaterFrame (() => {
						head.transform.SetParent (null);
					});
					Invoker.invoke(() => {
						GameObject.Destroy (head);
					}, 5);
				}

				Transform boodFlowTrans = Utils.FindDeepChild(transform, "fx_blood_flow_01");
				if (boodFlowTrans != null) {
					boodFlowTrans.gameObject.SetActive(true);
				}

				EventManager.fire (Constants.ZCEvent.BulletHitHead.ToString(), true);
			}  else if (GetZombieType () != Constants.ZCZombie.Nemesis) {
				DeadByForce (hitInfo);
			}

			// Nemesis is left out of the scheduled destruction and the ZombieDie event here.
			if (GetZombieType () != Constants.ZCZombie.Nemesis) {
				Invoker.invoke (() => {
					// Unity's overloaded equality reports a destroyed object as null, so the
					// delayed callback skips Destroy if the zombie was already removed, for
					// example in Update after reaching a non-gate target.
					if (this == null)
						return;
					
					GameObject.Destroy (gameObject);
				}, Configurator.Ins.GetDestroyBodySec ());

				EventManager.fire (Constants.ZCEvent.ZombieDie.ToString (), null);
			}
		}
	}

	void InterpolateRidBody(RigidbodyInterpolation inter) {
		foreach (var rid in rids) {
			rid.interpolation = inter;
		}
	}

	protected void BaseStart() {

		rids = GetComponentsInChildren<Rigidbody> ();
		animator = GetComponent<Animator> ();

		agent = GetComponent<NavMeshAgent> ();
		listWeakSpot = Utils.FindGameObjectsWithTag (gameObject, Constants.Tag_ZombieVulnerableSpot);

		EventManager.registerIfNotRegister (Constants.ZCEvent.GunHit2.ToString(), OnGunHit);
		EventManager.registerIfNotRegister (Constants.ZCEvent.WallCollapsed.ToString(), OnWallCollapsed);

	}
		
	void OnWallCollapsed(object obj)
	{
		if (IsDead ())
			return;
		// Only zombies heading for the main gate are rerouted.
		if (zombieTargetName != Constants.ZombieTargetName_MainGate)
			return;
		
		PassingData.Res_IsWallCollapsed res = obj as PassingData.Res_IsWallCollapsed;

		// Picks the entry of nextPositions nearest by squared distance, so the list needs at least
		// one entry. The new route goes to that point, then to failedPoint, with the main outpost
		// as its target.
		var nextPos = res.nextPositions[0];
		float distanceSq = float.MaxValue;
		foreach (var pos in res.nextPositions) {
			var sqrMag = (transform.position - pos).sqrMagnitude;
			if (sqrMag < distanceSq) {
				distanceSq = sqrMag;
				nextPos = pos;
			}
		}


		var points = new List<Vector3>{nextPos, res.failedPoint};

		SetMoveInstruction (points, Vector3.zero, Constants.ZombieTargetName_MainOutPost);

	}

	/// <summary>
	/// The ragdoll is enabled even when no force follows. The bullet force goes to the hit
	/// collider's attached body, or to the default hip or pelvis body if the collider has none.
	/// </summary>
	protected void DeadByForce(HitInfo hitInfo) {
		EnableRagDoll (rids, true);

		if (hitInfo == null) {
			return;
		}
		if (!hitInfo.tagData.ContainsKey (HitInfo.bulletForce)) {
			return;
		}

		Vector3 bulletForce = (Vector3)hitInfo.tagData [HitInfo.bulletForce];
		Rigidbody rid = hitInfo.rayCastInfo.collider.attachedRigidbody;
		if (rid == null)
			rid = GetDefaultRidBodyToAddForce (rids);
		
		rid.AddForce (bulletForce, ForceMode.Impulse);
	}

	protected virtual void DeadByGun(HitInfo hitInfo) {
		Controller.Ins.DrawZombieHitBlood(currentHitInfo.rayCastInfo.point);

		if (hitInfo.tagData.ContainsKey (HitInfo.bulletForce) && GetZombieType () != Constants.ZCZombie.Nemesis ) {
			DeadByForce(hitInfo);
		} else {
			PerformDeadAnim (currentHitInfo);
		}

		PlayDeadSound ();

		Constants.HitLimp hitLimp = GetHitLimp (hitInfo.rayCastInfo.collider);
		if (hitLimp == Constants.HitLimp.Head) {
			HideLimp (hitLimp);
			EventManager.fire (Constants.ZCEvent.BulletHitHead.ToString (), true);
		}
			
		if (GetZombieType () != Constants.ZCZombie.Nemesis) {
			Invoker.invoke (() => {
				if (this == null)
					return;

				GameObject.Destroy (gameObject);
			}, Configurator.Ins.GetDestroyBodySec ());

			EventManager.fire (Constants.ZCEvent.ZombieDie.ToString (), null);
		}
	}
		
	/// <summary>
	/// Every zombie receives every GunHit2 event. The hit collider's nearest parent tagged as a
	/// zombie must be this object, or the event is ignored.
	/// </summary>
	void OnGunHit(object obj) {
		if (obj == null) {
			return;
		}

		currentHitInfo = obj as HitInfo;
		if (currentHitInfo.rayCastInfo.collider == null) {
			return;
		}

		Constants.ZCZombie zombieType = GetZombieType();
		if (IsDead()) {
			return;
		}

		GameObject zo = Utils.FindSpecialParentTag (currentHitInfo.rayCastInfo.collider.gameObject, Constants.Tag_Zombie);
		if (zo != this.gameObject) {
			return;
		}

		Controller.Ins.DrawZombieHitBlood(currentHitInfo.rayCastInfo.point);

		// A Tesla hit on a Nemesis is forwarded to its own handler before damage is applied.
		if (zombieType == Constants.ZCZombie.Nemesis && currentHitInfo.hitGun == Constants.ZCWeapon.Tesla) {
			(this as Nemesis).HitByTesla ();
		}

		if (IsWeakSpot (currentHitInfo.rayCastInfo.collider.gameObject)) {
			LostHP(currentHitInfo.damage * 2);
		} else {
			LostHP(currentHitInfo.damage);
		}

		TesterComp.Ins.AfterZombieGetHit(this);

		if (IsDead()) {
			// With slow motion, DeadByGun waits for the callback. hp is already zero by then, so
			// IsDead makes later hits return early.
			if (Controller.Ins.CanPerformSlowMo(this, currentHitInfo)) {
				Controller.Ins.PerformSlowMo(this, currentHitInfo, 
					() => {
						DeadByGun(currentHitInfo);
					});
			}
			else
				DeadByGun(currentHitInfo);
		} else {
			Constants.HitLimp hitLimp = GetHitLimp(currentHitInfo.rayCastInfo.collider);
			// A Tesla hit that does not kill hides the struck arm or leg, never the head or body.
			if (currentHitInfo.hitGun == Constants.ZCWeapon.Tesla) {
				if (hitLimp != Constants.HitLimp.Head && hitLimp != Constants.HitLimp.Body)
					HideLimp (hitLimp);
			}

			GetHit(hitLimp);

		}
	}

	protected virtual void PlayDeadSound () {
		SoundPlayer.Ins.playSound (Constants.ZCSound.ZombieDieNormal.ToString (), false, false);
	}

	void OnDestroy() {
		EventManager.removeListener(Constants.ZCEvent.GunHit2.ToString(), OnGunHit);

		EventManager.removeListener(Constants.ZCEvent.WallCollapsed.ToString(), OnWallCollapsed);
	}

	/// <summary>
	/// With enable true the bodies become non-kinematic and the animator and agent are disabled, so
	/// physics drives the bones; false reverses this.
	/// </summary>
	protected void EnableRagDoll(Rigidbody[] rids, bool enable) {

		foreach (var rid in rids) {
			rid.isKinematic = !enable;
		}
		if (animator != null)
			animator.enabled = !enable;
		if (agent != null)
			agent.enabled = !enable;
	}

	/// <summary>
	/// Clamped at zero because IsDead tests for exactly zero.
	/// </summary>
	protected void SubstractHP(float dmg) {
		hp -= dmg;
		if(hp < 0) {
			hp = 0;
		}
	}

	public void init(int hp) {
		this.hp = hp;
		this.initHP = hp;
	}

	/// <summary>
	/// Works only because every damage path clamps hp at zero: hp 15 hit for 20 becomes -5, then 0,
	/// and counts as dead.
	/// </summary>
	public bool IsDead() {
		return hp == 0;
	}

	/// <summary>
	/// Example: hp 40 of initHP 100 gives 0.4.
	/// </summary>
	protected float GetHPRatio() {
		return hp / initHP;
	}

	protected void OnDead() {
		Invoker.invoke (() => {
			if (this == null)
				return;

			GameObject.Destroy (gameObject);
		}, Configurator.Ins.GetDestroyBodySec ());

		EventManager.fire (Constants.ZCEvent.ZombieDie.ToString (), null);
	}

	/// <summary>
	/// The distance is squared and capped at 25. The force blends from maxForce at the blast point
	/// down to 2 at that cap. Example: squared distance 9 gives 1 - 9/25 = 0.64, so with maxForce
	/// 12 the force is 2 + 0.64 * 10 = 8.4, applied as a velocity change pointing away from the
	/// blast.
	/// </summary>
	public virtual void ApplyExplosion(Vector3 explosionPoint, float maxForce) {
		if (IsDead ())
			return;

		Rigidbody rid = GetDefaultRidBodyToAddForce (rids);
		float maxDis = 25;
		float dis = Mathf.Min ((rid.transform.position - explosionPoint).sqrMagnitude, maxDis);
		float force = Mathf.Lerp (2, maxForce, 1 - dis / maxDis);
		SubstractHP (hp);
		EnableRagDoll (rids, true);

		rid.AddForce ((rid.transform.position - explosionPoint).normalized * force, ForceMode.VelocityChange);

		OnDead ();
	}

	/// <summary>
	/// Returns true only when bulletForce is present. The ragdoll callback runs before the force so
	/// the body is non-kinematic when pushed.
	/// </summary>
	protected bool ApplyHitForceToBody(HitInfo hitInfo, Rigidbody[] rids, Action actionApplyRagdoll) {
		if (hitInfo.tagData != null && hitInfo.tagData.ContainsKey(HitInfo.bulletForce)) {
			if (actionApplyRagdoll != null)
				actionApplyRagdoll ();

			Vector3 force = (Vector3)hitInfo.tagData[HitInfo.bulletForce];
			Rigidbody rid = GetDefaultRidBodyToAddForce(rids);
			rid.AddForce(force, ForceMode.Impulse);

			return true;
		}
		return false;
	}

	/// <summary>
	/// Matches bodies by their GameObject name and returns null when none is named Hip or
	/// ZC_Pelvis.
	/// </summary>
	protected virtual Rigidbody GetDefaultRidBodyToAddForce(Rigidbody[] rids) {
		foreach (var rid in rids) {
			if (rid.gameObject.name == "Hip" || rid.gameObject.name == "ZC_Pelvis") {
				return rid;
			}
		}
		return null;
	}

	protected virtual void PerformAnimIdle() {
		animator.SetTrigger ("Idle");
	}

	public virtual void SetTargetAndMove(Transform destination, Transform player) {
	}

	public float GetCurrentHP() {
		return hp;
	}

	/// <summary>
	/// Stays false until the delayed assignment in SetAgentDestination has run. After that, arrival
	/// means no path is pending, the remaining distance is within stopping distance, and either no
	/// path is left or the agent has stopped.
	/// </summary>
	protected bool IsReachedDestination(NavMeshAgent agent) {
		if (this == null)
			return false;
		
		if (!isSetDestination)
			return false;
		
		if (!agent.isActiveAndEnabled)
			return false;
		
		// Check if we've reached the destination
		if (!agent.pathPending) {

			if (agent.remainingDistance <= agent.stoppingDistance) {
				if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f) {
					// Done
					return true;
				}
			}
		}

		return false;
	}

	public void SetInitHP(float hp) {
		this.initHP = hp;
		this.hp = hp;
	}
	public void SetDmg(float dmg) {
		this.dmg = dmg;
	}
	public float GetDmg() {
		return dmg;
	}

	public bool IsAnimating(int animID) {
		if (animator.GetCurrentAnimatorStateInfo (0).shortNameHash == animID)
			return true;
		return false;
	}

	internal virtual void LostHP (float damage) {
		hp -= damage;
		if (hp < 0) {
			hp = 0;
		}
	}

	protected virtual bool IsWeakSpot(GameObject spot) {
		return listWeakSpot.Contains (spot);
	}

	#region Child class implement

	public virtual void GetHit(Constants.HitLimp hitLimp) {
	}

	public virtual void HideLimp(Constants.HitLimp hitLimp) {
	}

	public virtual GameObject CloneHeadForChopOff() {
		return null;
	}

	/// <summary>
	/// Tests the lowercased collider name in order: leg, then arm, hand or force, then head, else
	/// body. Side is left when the name contains "left", otherwise right. Example: "LeftForeArm"
	/// becomes "leftforearm", which contains "arm" and "left", giving LeftHand.
	/// </summary>
	public virtual Constants.HitLimp GetHitLimp(Collider collider) {
		string hitColName = collider.gameObject.name.ToLower ();
		if (hitColName.Contains ("leg")) {
			if (hitColName.Contains ("left"))
				return Constants.HitLimp.LeftLeg;
			else
				return Constants.HitLimp.RightLeg;
		} else if (hitColName.Contains ("arm") || hitColName.Contains ("hand") || hitColName.Contains ("force")) {
			if (hitColName.Contains ("left"))
				return Constants.HitLimp.LeftHand;
			else
				return Constants.HitLimp.RightHand;
		} else if (hitColName.Contains ("head")) {
			return Constants.HitLimp.Head;
		} else {
			return Constants.HitLimp.Body;
		}
	}
	#endregion

	protected bool isGetingHit = false;
	Vector3 facingPoint;
	protected string zombieTargetName = string.Empty;
	int currentDestinationIdx = 0;
	List<Vector3> listMoveIns;
	protected bool reachedAtkTarget = false;

	bool moveByIns = false;

	/// <summary>
	/// Copies the points and needs at least one. Clearing reachedAtkTarget lets the new route end
	/// in an attack again.
	/// </summary>
	public void SetMoveInstruction(List<Vector3> listPoints, Vector3 facingPoint, string zombieTargetName) {
		reachedAtkTarget = false;
		this.facingPoint = facingPoint;
		this.zombieTargetName = zombieTargetName;
		this.moveByIns = true;
		this.listMoveIns = new List<Vector3>(listPoints);
		currentDestinationIdx = 0;

		SetAgentDestination (listMoveIns [currentDestinationIdx]);
		PerformMoveAnim ();
	}
		
	protected virtual void PerformMoveAnim() {
		animator.SetTrigger ("Move");
	}

	protected bool isSetDestination = false;

	protected virtual void Update() {
		if (IsDead ()) {
			return;
		}

		#region move by instruction

		// Steps through the waypoints. At the last one, gate targets attack unless the wall has
		// fallen, which reroutes them. Every other target is reported reached, then destroys the zombie.
		if(moveByIns && !reachedAtkTarget && IsReachedDestination (agent)) {
			// Later waypoints are assigned to the agent directly, without the 0.1 second delay, so
			// isSetDestination stays true.
			if (currentDestinationIdx < (listMoveIns.Count - 1)) {
				currentDestinationIdx += 1;
				agent.destination = listMoveIns [currentDestinationIdx];
				Debug.Log ("reached des : " + currentDestinationIdx);
			} else {
				if (zombieTargetName == Constants.ZombieTargetName_MainGate) {
					// Wall state is requested at once through the event manager.
					PassingData.Res_IsWallCollapsed res = EventManager.Request<PassingData.Res_IsWallCollapsed> (Constants.ZCEvent.Request_IsWallCollapsed.ToString (), null);
					if (!res.collapsed) {
						PerformAtkAnim ();
						reachedAtkTarget = true;
						EventManager.fire (Constants.ZCEvent.ZombieReachedDestination.ToString (), zombieTargetName);
					} else {
						OnWallCollapsed (res);
					}
				} else {
					EventManager.fire (Constants.ZCEvent.ZombieReachedDestination.ToString (), zombieTargetName);
					GameObject.Destroy (gameObject);
				}
				
			}
		}

		#endregion

	}

	protected bool IsProcessUpdate() {
		return false;
	}

	protected virtual void PerformAtkAnim () {
	}

	protected virtual void PerformGetHitAnim (Constants.HitLimp hitLimp, Action finishedCallBack) {
	}

	/// <summary>
	/// Turret damage is never doubled, and the hit animation always uses the left hand limb.
	/// isGetingHit blocks overlapping hit animations; its callback resumes moving unless the zombie
	/// has arrived.
	/// </summary>
	public void GetHitByTurrel (float dmg) {
		if (IsDead ()) {
			return;
		}

		Constants.HitLimp hitLimp = Constants.HitLimp.LeftHand;
		Constants.ZCZombie zombieType = GetZombieType ();
		LostHP (dmg);

		TesterComp.Ins.AfterZombieGetHit(this);

		if (IsDead ()) {
			PerformDeadAnim (null);
		} else if(!isGetingHit) {
			PerformGetHitAnim (hitLimp, () => {
				if (!IsReachedDestination(agent)) {
					PerformMoveAnim();
				}
				isGetingHit = false;
			});
			isGetingHit = true;
		}
	}

	/// <summary>
	/// The destination is applied after 0.1 seconds. Until then isSetDestination is false, so
	/// IsReachedDestination cannot report an arrival from the old path.
	/// </summary>
	protected void SetAgentDestination (Vector3 des) {
		isSetDestination = false;
		Invoker.invoke (() => {
			agent.destination = des;
			isSetDestination = true;
		}, 0.1f);
	}
}
