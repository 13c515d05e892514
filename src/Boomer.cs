/*
 * Enemy that walks to a destination, waits, and explodes near the player. Awake caches bodies,
 * colliders and the agent with stopping distance 3; Start calls BaseStart, turns the ragdoll off
 * and subscribes to GunHit. Update checks for arrival until it happens once; the Boomer then faces
 * the player, idles, and triggers Attack after 1 to 2 seconds. The animation event
 * OnAnimExploseEnd kills it and fires PlayerGetHit with 30 damage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Boomer : BaseZombie {

	public Transform upper;
	public Transform lower;

	bool reachedDestination = false;

	List<Collider> colids;
	Transform targetDestination;
	Transform targetPlayer;

	float minWaitTimeBeforeExplose = 1;
	float maxWaitTimeBeforeExplose = 2;
	float aoe = 5;

	float stopingDst = 3;

	void Awake () {
		rids = GetComponentsInChildren<Rigidbody>();
		colids = new List<Collider> (GetComponentsInChildren<Collider> ());
		animator = GetComponent<Animator> ();

		agent = GetComponent<NavMeshAgent> ();
		agent.stoppingDistance = stopingDst;
	}

	void Start () {
		BaseStart ();

		EnableRagDoll (rids, false);
		registerAllEvents ();
	}

	public override void SetTargetAndMove(Transform destination, Transform player) {
		targetDestination = destination;
		targetPlayer = player;
		SetAgentDestination(targetDestination.position);
		animator.SetTrigger("Move");
	}

	void registerAllEvents() {

		EventManager.registerIfNotRegister(Constants.ZCEvent.GunHit.ToString(), (data) => {
			if (IsDead()) {
				return;
			}

			HitInfo hitInfo = data as HitInfo;
			RaycastHit info = hitInfo.rayCastInfo;
			// Only colliders belonging to this Boomer count.
			if (!colids.Contains(info.collider)) {
				return;
			}

			if (!Controller.Ins.CanPerformSlowMo (this, hitInfo)) {
				Controller.Ins.DrawZombieHitBlood (info.point);
			}

			// Only colliders whose name contains "vulnerableSpot" take damage, scaled by the head
			// multiplier from Configurator.
			if (info.collider.name.Contains ("vulnerableSpot")) {
				float dmgLimp = Configurator.Ins.GetDmgMultBaseOnLimp (Constants.HitLimp.Head, this);
				float damage = dmgLimp * hitInfo.damage;
				SubstractHP (damage);
			} 

			if (IsDead ()) {
				// With slow motion, the blood and the death wait for the callback, and that branch
				// deals no player damage.
				if (Controller.Ins.CanPerformSlowMo (this, hitInfo)) {
					Controller.Ins.PerformSlowMo (this, hitInfo, 
						() => {
							Controller.Ins.DrawZombieHitBlood (info.point);
							BoomerDead();
						});
				} else {
					BoomerDead ();
					//Get player hit
					if (Vector3.Distance (targetPlayer.position, transform.position) <= aoe) {
						EventManager.fire (Constants.ZCEvent.PlayerGetHit.ToString (), CreatePlayerGetHitInfo(10));
					}
				}
	

			}

		});

	}

	/// <summary>
	/// OnDead schedules the destruction and fires ZombieDie. The upper body is then hidden and the
	/// ragdoll enabled, and an explosion effect spawns 1.167 above the upper transform and is
	/// removed after 2 seconds.
	/// </summary>
	void BoomerDead() {
		OnDead ();

		upper.gameObject.SetActive (false);
		EnableRagDoll (rids, true);

		GameObject particle = GameObject.Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("Fx/fx_boomer_explosion", true)) as GameObject;
		Vector3 pos = upper.transform.position;
		pos.y = pos.y + 1.167f;
		particle.transform.position = pos;

		Invoker.invoke (() => {
			GameObject.Destroy (particle);
		}, 2);
	}

	public void OnAnimExploseEnd() {
		SoundPlayer.Ins.playSound (Constants.ZCSound.Boomer_Die.ToString (), false, false);

		if (IsDead ())
			return;
		
		// Drops hp to exactly zero so IsDead holds from here on.
		SubstractHP (GetCurrentHP());

		BoomerDead ();

		EventManager.fire(Constants.ZCEvent.PlayerGetHit.ToString(), CreatePlayerGetHitInfo(30));
	}

	PlayerGetHitInfo CreatePlayerGetHitInfo(float dmg) {
		PlayerGetHitInfo info = new PlayerGetHitInfo();
		info.zombie = Constants.ZCZombie.Boomer;
		info.dmg = dmg;
		info.targetName = zombieTargetName;
		return info;
	}

	void Update() {
		if (!reachedDestination) {
			reachedDestination = IsReachedDestination (agent);
			if (reachedDestination) {
				OnReachedDestination ();
			}
		}
	}

	void OnReachedDestination() {
		transform.LookAt(targetPlayer);
		animator.SetTrigger ("Idle");
		Invoker.invoke (() => {
			animator.SetTrigger ("Attack");
		}, UnityEngine.Random.Range(minWaitTimeBeforeExplose, maxWaitTimeBeforeExplose));
	}

	/// <summary>
	/// Matches the agent's speed to root-motion speed: moving 0.05 in a 0.02 second frame gives
	/// 2.5.
	/// </summary>
	void OnAnimatorMove () {
		agent.speed = (animator.deltaPosition / Time.deltaTime).magnitude;
	}

	public override Constants.ZCZombie GetZombieType() {
		return Constants.ZCZombie.Boomer;
	}

	/// <summary>
	/// Same visuals as BoomerDead, without the scheduled destruction and ZombieDie event.
	/// </summary>
	protected override void PerformDeadAnim(HitInfo hitInfo) {
		upper.gameObject.SetActive (false);
		EnableRagDoll (rids, true);

		GameObject particle = GameObject.Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("Fx/fx_boomer_explosion", true)) as GameObject;
		Vector3 pos = upper.transform.position;
		pos.y = pos.y + 1.167f;
		particle.transform.position = pos;

		Invoker.invoke (() => {
			GameObject.Destroy (particle);
		}, 2);
	}

	protected override void PlayDeadSound () {
		SoundPlayer.Ins.playSound (Constants.ZCSound.Boomer_Die.ToString (), false, false);
	}
}
