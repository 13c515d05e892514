using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// A zombie that walks up to the player and hits it at each blow of its attack animation: the walker, skinner,
/// swat, creeper and witcher, told apart by their prefabs (type, hit points, damage, speed).
/// </summary>
public class Walker : BaseZombie {

	public Constants.ZCZombie type;

	protected Transform targetPlayer;

	void Awake () {
		animator = GetComponent<Animator> ();
		agent = GetComponent<NavMeshAgent> ();
	}

	protected virtual void Start () {
		BaseStart ();
		EnableRagDoll (rids, false);
	}

	public override Constants.ZCZombie GetZombieType () {
		return type;
	}

	public override void SetTargetAndMove (Transform destination, Transform player) {
		targetPlayer = player;
		SetAgentDestination (destination.position);
		PerformMoveAnim ();
	}

	protected override void Update () {
		base.Update ();
		if (targetPlayer != null && !reachedAtkTarget && !IsDead () && IsReachedDestination (agent)) {
			reachedAtkTarget = true;
			Vector3 face = targetPlayer.position;
			face.y = transform.position.y;
			transform.LookAt (face);
			PerformAtkAnim ();
		}
	}

	protected override void PerformAtkAnim () {
		animator.SetTrigger ("Attack");
	}

	// The attack animation's event: a blow at the player (or at the target it was sent to), then the next blow.
	void OnAnimAttack () {
		if (IsDead ())
			return;
		PlayerGetHitInfo info = new PlayerGetHitInfo ();
		info.zombie = GetZombieType ();
		info.dmg = dmg;
		info.targetName = zombieTargetName;
		EventManager.fire (Constants.ZCEvent.PlayerGetHit.ToString (), info);
		PerformAtkAnim ();
	}

	protected override void PerformDeadAnim (HitInfo hitInfo) {
		EnableRagDoll (rids, true);
	}

	public override void HideLimp (Constants.HitLimp hitLimp) {
		foreach (Collider col in GetComponentsInChildren<Collider> ()) {
			if (GetHitLimp (col) == hitLimp)
				col.gameObject.SetActive (false);
		}
	}

	public override GameObject CloneHeadForChopOff () {
		GameObject head = new GameObject ("ChoppedHead");
		head.transform.position = Utils.FindDeepChild (transform, "Head").position;
		head.transform.SetParent (transform);
		head.AddComponent<Rigidbody> ().isKinematic = true;
		return head;
	}
}
