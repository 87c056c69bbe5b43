/*
 * Gives BasePlayer gravity-free eight-way movement and aiming. ManageInput maps arrow keys for
 * player 1, or WASD for player 2, into moveDirection components of -1, 0 or 1. UpdateVelocity
 * scales the normalized direction by runSpeed, cancels motion into blocked sides and rotates the
 * object to face lookDirection.
 */
using UnityEngine;
 
using Base;

namespace Demo {
	public class DemoTopDownPlayerController : BasePlayer {

		//-------------------------------------------------------------------------------------------------------------
		// Public
		[HideInInspector] public Vector2 lookDirection;
		[HideInInspector] public Vector2 moveDirection;

		//-------------------------------------------------------------------------------------------------------------
		// Protected/Privates
		protected float gravity;
		protected float runSpeed 	= 3.5f;

		//-------------------------------------------------------------------------------------------------------------
		// Awake
		protected override void Awake () {

			base.Awake ();

			rigidBody.gravityScale = gravity;

		}

		//-------------------------------------------------------------------------------------------------------------
		// Update Velocity
		protected override void UpdateVelocity() {

			// Normalizing keeps diagonal speed equal to straight speed: (1,1) becomes about
			// (.707,.707), or about 2.47 per axis. A zero vector stays zero, which stops the
			// player.
			float x = moveDirection.normalized.x * runSpeed;
			float y = moveDirection.normalized.y * runSpeed;

			// if we are colliding with ground (or hit a head), chop off velocity
			if (x < 0 && collidingLeft) {
				x = 0;
			} 

			if (x > 0 && collidingRight) {
				x = 0;
			}

			if (y > 0 && collidingUp) {
				y = 0;
			} 

			if (y < 0 && collidingDown) {
				y = 0;
			}

			rigidBody.velocity = new Vector2 (x, y);

			// Atan2 gives the angle from the positive x axis, so (0,1) gives 90 degrees; a zero
			// lookDirection yields 0.
			ChangeRotZ (Mathf.Atan2 (lookDirection.normalized.y, lookDirection.normalized.x) * Mathf.Rad2Deg, false);

		}

		//-------------------------------------------------------------------------------------------------------------
		// Manage Input
		protected override void ManageInput () {


			// Any other playerNum reads no keys, so moveDirection keeps its last value.
			if (playerNum == 1) {
				
				// When both keys of a pair are held, left wins over right and down wins over up.
				if (Input.GetKey (KeyCode.LeftArrow)) {
					moveDirection.x = -1;
				} else if (Input.GetKey (KeyCode.RightArrow)) {
					moveDirection.x = 1;
				} else {
					moveDirection.x = 0;
				}

				if (Input.GetKey (KeyCode.DownArrow)) {
					moveDirection.y = -1;
				} else if (Input.GetKey (KeyCode.UpArrow)) {
					moveDirection.y = 1;
				} else {
					moveDirection.y = 0;
				}

				if (Input.GetKey( KeyCode.Return)) {
					playing = true;
				}
				
			} else if (playerNum == 2) {

				if (Input.GetKey (KeyCode.A)) {
					moveDirection.x = -1;
				} else if (Input.GetKey (KeyCode.D)) {
					moveDirection.x = 1;
				} else {
					moveDirection.x = 0;
				}

				if (Input.GetKey (KeyCode.S)) {
					moveDirection.y = -1;
				} else if (Input.GetKey (KeyCode.W)) {
					moveDirection.y = 1;
				} else {
					moveDirection.y = 0;
				}

				if (Input.GetKey (KeyCode.Space)) {
					playing = true;
				}

			}

		}

	}

}
