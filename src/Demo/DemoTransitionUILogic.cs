/*
 * Registers itself as the static instance. On Start it calls Remove on the game object of each of
 * its seven BaseTransitionUI fields, so all seven must be assigned beforehand.
 */
using UnityEngine;

using Base;

namespace Demo {
public class DemoTransitionUILogic : BaseGameLogic {

	public BaseTransitionUI shrink = null;
	public BaseTransitionUI fadeOut = null;

	public BaseTransitionUI rightOut = null;
	public BaseTransitionUI leftOut = null;
	public BaseTransitionUI upOut = null;
	public BaseTransitionUI downOut = null;

	public BaseTransitionUI rotateOut = null;

	public static DemoTransitionUILogic instance = null;

	protected override void Awake () {
		instance = this;
	}

	private void Start() {

		shrink.gameObject.Remove ();
		fadeOut.gameObject.Remove ();
		rightOut.gameObject.Remove ();
		leftOut.gameObject.Remove ();
		downOut.gameObject.Remove ();
		upOut.gameObject.Remove ();
		rotateOut.gameObject.Remove ();

	}

}
}
