/*
 * Registers itself as the static instance and, on Start, sets six BaseTravel components moving
 * once. Each gets a different call: toward the origin, along Vector2.up or toward target, by speed
 * .2, by time 10, or both.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Base;

namespace Demo {
public class DemoTravelLogic : BaseGameLogic {

	public BaseTravel ToPositionWithSpeed = null;
	public BaseTravel ToPositionInTime = null;

	public BaseTravel WithSpeedInTime = null;
	public BaseTravel WithSpeed = null;

	public BaseTravel ToTargetWithSpeed = null;
	public BaseTravel ToTargetInTime = null;

	public GameObject target = null;

	public static DemoTravelLogic instance = null;

	protected override void Awake () {
		instance = this;
	}

	private void Start() {

		ToPositionWithSpeed.ToPositionWithSpeed (Vector2.zero, .2f);
		ToPositionInTime.ToPositionInTime (Vector2.zero, 10);

		WithSpeedInTime.WithSpeedInTime (Vector2.up, .2f, 10);
		WithSpeed.WithSpeed (Vector2.up, .2f);

		ToTargetWithSpeed.ToTargetWithSpeed (target, .2f);
		ToTargetInTime.ToTargetInTime (target, 10);

	}

}
}
