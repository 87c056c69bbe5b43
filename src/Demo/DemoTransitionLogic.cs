/*
 * Registers itself as the static instance. On Start it calls Remove on the game object of each of
 * its seven BaseTransition fields, so all seven must be assigned.
 */
using UnityEngine;

using Base;

namespace Demo {
public class DemoTransitionLogic : BaseGameLogic {

	public BaseTransition shrink = null;
	public BaseTransition fadeOut = null;

	public BaseTransition rightOut = null;
	public BaseTransition leftOut = null;
	public BaseTransition upOut = null;
	public BaseTransition downOut = null;

	public BaseTransition rotateOut = null;

	public static DemoTransitionLogic instance = null;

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
