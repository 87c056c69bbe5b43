/*
 * Gives BasePlayer side-scrolling movement under gravity. ManageInput runs each alive frame after
 * the contact flags update; it turns keys into the movingLeft, movingRight and facingRight flags
 * and starts jumps. UpdateVelocity then sets horizontal speed, cancels motion into blocked sides
 * and classifies the player as standing, jumping or falling. A jump needs standing, which the
 * previous frame's UpdateVelocity set.
 */
using UnityEngine;
 
namespace Base {

	public class DemoPlatformerPlayerController : BasePlayer {

		//-------------------------------------------------------------------------------------------------------------
		// Public
		[HideInInspector] public bool movingLeft;
		[HideInInspector] public bool movingRight;
		[HideInInspector] public bool standing;
		[HideInInspector] public bool jumping;
		[HideInInspector] public bool falling;
		[HideInInspector] public bool facingRight = true;

		//-------------------------------------------------------------------------------------------------------------
		// Protected/Privates
		protected float runSpeed 	= 3.5f;
		protected float jumpSpeed	= 8;
		protected float gravity		= 2;

		//-------------------------------------------------------------------------------------------------------------
		// Awake
		protected override void Awake () {
			
			base.Awake ();

			// Applies gravity to the rigidbody; unlike the base class, this requires a Rigidbody2D
			// to be present.
			rigidBody.gravityScale = gravity;

		}

		//-------------------------------------------------------------------------------------------------------------
		// Update Velocity
		protected override void UpdateVelocity() {

			// Horizontal speed is replaced outright and never accumulated; vertical speed keeps
			// what physics produced.
			float x = rigidBody.velocity.x;
			float y = rigidBody.velocity.y;

			// move
			if (movingLeft) {
				x = -runSpeed;	
			} else if (movingRight) {
				x = runSpeed;
			} else {
				x = 0;
			}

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

			standing = false;
			jumping = false;
			falling = false;

			// Standing also covers a frame where y was just zeroed on the ground.
			if (collidingDown && y <= 0) {
				standing = true;
			} else if (y > 0) {
				jumping = true;
			} else if (y < 0) {
				falling = true;
			}


			rigidBody.velocity = new Vector2 (x, y);
		}

		//-------------------------------------------------------------------------------------------------------------
		// Manage Input
		protected override void ManageInput () {

			// move player left/right
			if (Input.GetKey (KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) {

				movingLeft 	= true;
				movingRight = false;

				facingRight = false;

			} else {

				movingLeft 	= false;

			}

			// move player left/right
			if (Input.GetKey (KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) {

				// Checked after the left key, so holding both keys moves and faces right.
				movingLeft 	= false;
				movingRight = true;

				facingRight = true;

			} else {

				movingRight 	= false;
			}

			// jump on up key
			if (Input.GetKeyDown (KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.Space)) {

				// Vertical speed is set straight to jumpSpeed, 8 upward, whatever the current fall
				// speed.
				if (standing) {
					rigidBody.velocity = new Vector2 (rigidBody.velocity.x, jumpSpeed);
				}

			}
		}

	}

}
