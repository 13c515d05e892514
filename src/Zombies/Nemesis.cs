using UnityEngine;

/// <summary>
/// The Nemesis boss zombie: announces itself and walks only once its entrance animation ends; a Tesla hit stuns it
/// for a second; it dies by its own animation and keeps its body.
/// </summary>
public class Nemesis : Walker {

	const float teslaStunSec = 1;

	Transform destination;

	public override Constants.ZCZombie GetZombieType () {
		return Constants.ZCZombie.Nemesis;
	}

	protected override void Start () {
		base.Start ();
		EventManager.fire (Constants.ZCEvent.NemesisSpawned.ToString ());
		animator.SetTrigger ("Entrance");
	}

	public override void SetTargetAndMove (Transform destination, Transform player) {
		this.destination = destination;
		targetPlayer = player;
	}

	// The entrance animation's event.
	void OnAnimEntranceEnd () {
		EventManager.fire (Constants.ZCEvent.Nemesis_CameraManFlewedBack.ToString ());
		if (destination != null && !IsDead ())
			base.SetTargetAndMove (destination, targetPlayer);
	}

	protected override void PerformDeadAnim (HitInfo hitInfo) {
		agent.enabled = false;
		animator.SetTrigger ("Die");
	}

	public void HitByTesla () {
		agent.isStopped = true;
		animator.SetTrigger ("HitByTesla");
		Invoker.invoke (() => {
			if (this == null || IsDead ())
				return;
			agent.isStopped = false;
			if (reachedAtkTarget)
				PerformAtkAnim ();
			else
				PerformMoveAnim ();
		}, teslaStunSec);
	}
}
