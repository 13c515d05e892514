/*
 * Flying enemy that follows scene mark points whose names contain the bat fly-point marker, sorted
 * by name. It moves in a straight line between consecutive points while circling that line in a
 * spiral. Start sets one hit point and schedules StartToFly, which picks the first segment and
 * random speeds; Update then advances the straight position and adds the spiral offset. At the
 * last point it fires PlayerGetHit and destroys itself, and a non-lethal hit pauses it for half a
 * second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Bat : BaseZombie {

	List<GameObject> listFlyPoints;
	/// <summary>
	/// These values are restored after a hit pause; the working values below are randomized in
	/// StartToFly and zeroed on hits and death.
	/// </summary>
	float cfgFlySpeed = 2;
	float cfgRotationSpeed = 200;
	float cfgOffsetToCenter = 1;

	float flySpeed = 2;
	float rotationSpeed = 200;
	float offsetToCenter = 1;

	Transform navPoint1;
	Transform navPoint2;

	Vector3 straightPos;
	Vector3 straightDir = Vector3.zero;
	/// <summary>
	/// -1 marks a segment length not yet computed for the current segment.
	/// </summary>
	float currentSqrSegmentLen = -1;

	int curNavPointIdx = 1;
	float currentRotation;

	public override Constants.ZCZombie GetZombieType() {
		return Constants.ZCZombie.Bat;

	}

	protected override void PerformDeadAnim(HitInfo hitInfo) {
		flySpeed = 0;
		rotationSpeed = 0;
	}

	void Start () {
		BaseStart ();

		// One hit point, so any positive damage kills.
		this.initHP = this.hp = 1;

		listFlyPoints = new List<GameObject>();

		List<GameObject> listMarkPoint = new List<GameObject>( GameObject.FindGameObjectsWithTag (Constants.Tag_MarkPoint) );
		foreach (var go in listMarkPoint) {
			string name = go.name;
			if (name.Contains (Constants.Tag_MarkPoint_BatFlyPoint)) {
				listFlyPoints.Add (go);
			}
		}

		// Name order sets the flight order, and at least two points are needed.
		listFlyPoints.Sort(delegate(GameObject go1, GameObject go2) {
			return go1.name.CompareTo(go2.name);
		});

		StartToFly (0.5f);
	}

	public void StartToFly(float delay) {
		Invoker.invoke(() => {
			navPoint1 = listFlyPoints[0].transform;
			navPoint2 = listFlyPoints[1].transform;
			transform.LookAt(transform.position + (navPoint2.position - navPoint1.position));
			straightPos = navPoint1.transform.position;

			flySpeed =  UnityEngine.Random.Range(1.8f, 2.2f);
			rotationSpeed = UnityEngine.Random.Range(150f, 250f);
			offsetToCenter = UnityEngine.Random.Range (0.5f, 1.5f);

		}, delay);
	}

	protected override void Update () {
		if (IsDead ()) {
			return;
		}

		bool endOfPath = false;
		Vector3 straightPos = CalculateStraightPosition (out endOfPath);
		if (endOfPath) {
			GameObject.Destroy (gameObject);
		}

		// Positioning waits until StartToFly has set the points. It also skips the frame after a
		// segment switch, when straightDir was reset.
		if (straightPos == Vector3.zero || straightDir == Vector3.zero)
			return;
		
		transform.position = CalculateSpriralPosition (straightDir) + straightPos;
	}

	/// <summary>
	/// The angle grows by rotationSpeed degrees per second. navPoint1's up vector, scaled by the
	/// radius, is rotated by that angle about the flight direction. Example: at 200 degrees per
	/// second, 0.9 seconds gives 180 degrees, putting the bat on the opposite side of the line.
	/// </summary>
	Vector3 CalculateSpriralPosition(Vector3 dir) {

		currentRotation = currentRotation + rotationSpeed * Time.deltaTime;

		Vector3 offsetCenter = navPoint1.up;

		offsetCenter *= offsetToCenter;

		offsetCenter = Quaternion.AngleAxis(currentRotation, this.straightDir) * offsetCenter;

		return offsetCenter;

	}

	protected override void PlayDeadSound () {
		SoundPlayer.Ins.playSound (Constants.ZCSound.BatDie.ToString (), false, false);
	}

	/// <summary>
	/// Cancels any pending resume before scheduling a new one, so repeated hits extend the pause.
	/// Flight resumes with the configured speeds, not the random ones.
	/// </summary>
	public override void GetHit (Constants.HitLimp hitLimp) {
		Invoker.Remove (ContinuesFly);
		Invoker.invoke (ContinuesFly, 0.5f, new float[]{this.cfgFlySpeed, this.cfgRotationSpeed});
		flySpeed = 0;
		rotationSpeed = 0;
	}

	void ContinuesFly(object data) {
		if (IsDead ())
			return;

		float[] arr = (float[])data;
		float speed = arr [0];
		float rotSpeed = arr [1];

		this.flySpeed = speed;
		this.rotationSpeed = rotSpeed;

	}

	Vector3 CalculateStraightPosition(out bool endOfPath) {
		endOfPath = false;
		if (navPoint1 == null || navPoint2 == null) {
			return Vector3.zero;
		}

		if (straightDir == Vector3.zero) {
			straightDir = (navPoint2.position - navPoint1.position).normalized;
		}

		if (currentSqrSegmentLen == -1) {
			currentSqrSegmentLen = (navPoint2.position - navPoint1.position).sqrMagnitude;
		}

		float moveDistance = flySpeed * Time.deltaTime;
		Vector3 move = straightDir * moveDistance;

		straightPos = straightPos + move;
		// Once the distance from the segment start reaches the segment length, the bat either ends
		// its path at the last point or moves on to the next segment.
		if ((straightPos - navPoint1.position).sqrMagnitude >= currentSqrSegmentLen) {
			if (curNavPointIdx >= listFlyPoints.Count - 1) {
				PlayerGetHitInfo info = new PlayerGetHitInfo();
				info.zombie = this.GetZombieType();
				info.dmg = dmg;
				info.targetName = zombieTargetName;
				EventManager.fire(Constants.ZCEvent.PlayerGetHit.ToString(), info);
				endOfPath = true;
				return navPoint2.transform.position;
			} else {
				navPoint1 = navPoint2;
				navPoint2 = listFlyPoints[curNavPointIdx + 1].transform;
				curNavPointIdx += 1;
				straightDir = Vector3.zero;
				currentSqrSegmentLen = -1;
				return navPoint1.transform.position;
			}
		} else {
			return straightPos;
		}
	}

	/// <summary>
	/// Unlike the base version, this skips the limb and slow-motion handling; the body goes ragdoll
	/// with or without a bullet force.
	/// </summary>
	protected override void DeadByGun(HitInfo hitInfo) {
		Controller.Ins.DrawZombieHitBlood(hitInfo.rayCastInfo.point);

		if (hitInfo.tagData.ContainsKey (HitInfo.bulletForce)) {
			DeadByForce(hitInfo);
		} else {
			EnableRagDoll (rids, true);
		}

		PlayDeadSound ();

		Invoker.invoke (() => {
			if (this == null)
				return;

			GameObject.Destroy (gameObject);
		}, Configurator.Ins.GetDestroyBodySec ());

		EventManager.fire (Constants.ZCEvent.ZombieDie.ToString (), null);
	}
}
