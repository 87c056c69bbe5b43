/*
 * Drives a player object through a sleep, play, death and revive cycle once per frame, while
 * subclasses supply input and velocity. Awake records the spawn point, hides the sprite and turns
 * physics off. Until playing is set, Update only polls for the wake key, which calls StartPlaying
 * and then Revive. While the player is alive, each frame refreshes four contact flags from thin
 * box casts, then runs ManageInput and UpdateVelocity, which read those flags. Die hides the
 * sprite and starts a countdown, after which Update calls Revive to respawn at the start position
 * while lives remain.
 */
using UnityEngine;
 
namespace Base {
	public class BasePlayer : BaseInputListener {

		//-------------------------------------------------------------------------------------------------------------
		// Public
		public int playerNum;

		/// <summary>
		/// Die decrements this, and Revive does nothing once it reaches 0, so a player with no
		/// lives stays dead and hidden.
		/// </summary>
		[HideInInspector] public int lives = 1000;
		/// <summary>
		/// Starts true to match the hidden, physics-off state that Awake sets up.
		/// </summary>
		[HideInInspector] public bool dead = true;
		[HideInInspector] public bool playing;
		[HideInInspector] public bool invulnerable;
		/// <summary>
		/// Awake overwrites this with the object's initial position, and Revive teleports back
		/// here.
		/// </summary>
		[HideInInspector] public Vector2 startPos = Vector2.zero;

		[HideInInspector] public float health = 100;
		[HideInInspector] public float maxHealth = 100;
		[HideInInspector] public float energy = 100;
		[HideInInspector] public float maxEnergy = 100;
		[HideInInspector] public int score;

		//-------------------------------------------------------------------------------------------------------------
		// Protected/Privates
		protected float deadCooldown	= 1;
		/// <summary>
		/// Counts down from deadCooldown in Update after Die; when it reaches 0 or below, Revive is
		/// called.
		/// </summary>
		protected float currentDeadCooldown;

		/// <summary>
		/// Defaults to 0, so the invulnerability that Revive grants ends on the first alive Update
		/// (0 &lt;= 0 clears the flag) unless a subclass sets a longer time.
		/// </summary>
		protected float invulnerableCooldown;
		protected float currentInvulnerableCooldown;

		/// <summary>
		/// Thickness of each contact probe; with the offset at half of it, a probe spans from the
		/// collider edge to .01 units outside it.
		/// </summary>
		protected float collideBoxSize	= .01f;
		protected float collideBoxOffset = .005f;

		protected SpriteRenderer spriteRenderer = null;
		protected CircleCollider2D circleCollider = null;
		protected BoxCollider2D boxCollider = null;
		protected Rigidbody2D rigidBody = null;

		/// <summary>
		/// UpdateCollisions refreshes these each alive frame, before ManageInput and UpdateVelocity
		/// read them.
		/// </summary>
		protected bool collidingUp;
		protected bool collidingDown;
		protected bool collidingRight;
		protected bool collidingLeft;

		//-------------------------------------------------------------------------------------------------------------
		// Awake
		protected virtual void Awake () {

			// Needs a SpriteRenderer on the same object; the next line dereferences it without a
			// check.
			spriteRenderer = this.GetComponent<SpriteRenderer> ();
			startPos = new Vector2 (this.transform.position.x, this.transform.position.y);
			spriteRenderer.enabled = false;

			// Any of these three may be missing; this class null-checks each one before use.
			rigidBody = this.gameObject.GetComponent<Rigidbody2D> ();
			circleCollider = this.gameObject.GetComponent<CircleCollider2D> ();
			boxCollider = this.gameObject.GetComponent<BoxCollider2D> ();

			// The player starts inert, with colliders off and a kinematic body, until Revive
			// re-enables them.
			EnableController (false);
		}

		//-------------------------------------------------------------------------------------------------------------
		// Update
		protected virtual void Update () {

			// Until playing is set, only the wake key is polled; nothing moves or collides.
			if (playing) {
				
				if (dead) {

					// Once the countdown ends, Revive is called every frame; with no lives left it
					// does nothing and the player stays dead.
					if (currentDeadCooldown <= 0) {

						Revive ();

					} else {
						
						currentDeadCooldown -= Time.deltaTime;

					}

				} else {

					// The timer is checked before the decrement, so full opacity returns one frame
					// after it reaches zero; while it runs, ChangeColorA receives .5 each frame.
					if (invulnerable && currentInvulnerableCooldown <= 0) {

						invulnerable = false;
						ChangeColorA (1f, false);

					} else if (invulnerable) {

						currentInvulnerableCooldown -= Time.deltaTime;
						ChangeColorA (.5f, false);

					}

					// Contact flags must be fresh before the input and velocity code reads them
					// this frame.
					UpdateCollisions ();

					if (ShouldReactToInput ()) {
						ManageInput ();
					}

					UpdateVelocity();

				}

			} else {

				if (ShouldReactToInput ()) {
					ListenToWakeInput ();
				}

			}
		}

		//-------------------------------------------------------------------------------------------------------------
		// Start Playing
		public virtual void StartPlaying() {

			// This guard makes repeated wake presses harmless once the player is playing.
			if (!playing) {
				playing = true;
				Revive ();
			}

		}

		//-------------------------------------------------------------------------------------------------------------
		// Revive
		public virtual void Revive() {

			// Also serves as the respawn after death: it restores full health and energy, grants
			// invulnerability and resets the position.
			if (lives > 0) {

				EnableController (true);

				dead = false;
				invulnerable = true;
				energy = maxEnergy;
				health = maxHealth;


				currentInvulnerableCooldown = invulnerableCooldown;

				spriteRenderer.enabled = true;
				ChangePosXY (startPos.x, startPos.y, false);

			}
		}

		//-------------------------------------------------------------------------------------------------------------
		// Take Damage
		public virtual void TakeDamage(float damage) {

			// A lethal hit clamps health to 0, but Die ignores the call while the player is
			// invulnerable. For example, 30 damage at 20 health gives 0, and an invulnerable
			// player survives until a later hit.
			health -= damage;
			if (health <= 0) { 
				
				health = 0;
				Die ();

			}

		}

		//-------------------------------------------------------------------------------------------------------------
		// Die
		public virtual void Die() {

			// Ignored when the player is not playing, already dead or invulnerable, so lives drop
			// by exactly one per actual death.
			if (playing && !dead && !invulnerable) {

				EnableController (false);

				dead = true;
				health = 0;
				energy = 0;
				lives--;
				invulnerable = false;

				spriteRenderer.enabled = false;

				// Starts the countdown that Update runs before calling Revive.
				currentDeadCooldown = deadCooldown;

			}

		}

		/// <summary>
		/// Colliders are on and the body is dynamic during play; while dead or waiting, colliders
		/// are off and the body is kinematic.
		/// </summary>
		protected virtual void EnableController(bool enable) {

			if (enable) {

				if (circleCollider != null) {
					circleCollider.enabled = true;
				}

				if (boxCollider != null) {
					boxCollider.enabled = true;
				}

				if (rigidBody != null) {
					rigidBody.isKinematic = false;
				}

			} else {

				if (circleCollider != null) {
					circleCollider.enabled = false;
				}

				if (boxCollider != null) {
					boxCollider.enabled = false;
				}

				if (rigidBody != null) {
					rigidBody.isKinematic = true;
				}

			}

		}

		// Circle And Box Collision detection methods
		protected void UpdateCollisions() {

			collidingLeft = CollidingLeft();
			collidingRight = CollidingRight();
			collidingUp = CollidingUp();
			collidingDown = CollidingDown();

		}

		//-------------------------------------------------------------------------------------------------------------
		// Virtual Methods
		// manage input
		protected virtual void ManageInput() {

		}

		protected virtual void UpdateVelocity() {

		}

		//-------------------------------------------------------------------------------------------------------------
		// Listen then Wake the player up
		protected virtual void ListenToWakeInput () {

			// GetKey is true while Space is held, but StartPlaying's guard limits it to one start.
			if (Input.GetKey (KeyCode.Space)) {
				StartPlaying ();
			}

		}

		//-------------------------------------------------------------------------------------------------------------
		// UnityGame specific specifics
		protected virtual bool CollidingUp() {

			// The box collider is preferred when both exist. The probe is 4/5 of the collider
			// width and centered, leaving 10% uncovered at each end, so a width of 1 gives s = .8.
			// A zero-distance BoxCast reports any overlapping collider on layer 0, and its hit
			// converts to true.
			if (boxCollider != null) {

				float x = boxCollider.bounds.center.x;
				float y = boxCollider.bounds.max.y;
				float s = boxCollider.bounds.size.x - boxCollider.bounds.size.x * 1/5;

				return Physics2D.BoxCast (new Vector2(x, y + collideBoxOffset), new Vector2 (s, collideBoxSize), 0, Vector2.up, 0, 1 << 0);

			} else if (circleCollider != null) {

				float x = circleCollider.bounds.center.x;
				float y = circleCollider.bounds.max.y;
				float s = circleCollider.bounds.size.x - circleCollider.bounds.size.x * 1/5;

				return Physics2D.BoxCast (new Vector2(x, y + collideBoxOffset), new Vector2 (s, collideBoxSize), 0, Vector2.up, 0, 1 << 0);
			}

			// With neither collider the result is false, so nothing is ever blocked.
			return false;
		}

		/// <summary>
		/// Same probe as CollidingUp, mirrored below the bottom edge.
		/// </summary>
		protected virtual bool CollidingDown() {

			if (boxCollider != null) {

				float x = boxCollider.bounds.center.x;
				float y = boxCollider.bounds.min.y;
				float s = boxCollider.bounds.size.x - boxCollider.bounds.size.x * 1/5;

				return Physics2D.BoxCast (new Vector2(x, y - collideBoxOffset), new Vector2 (s, collideBoxSize), 0, Vector2.down, 0, 1 << 0);

			} else if (circleCollider != null) {

				float x = circleCollider.bounds.center.x;
				float y = circleCollider.bounds.min.y;
				float s = circleCollider.bounds.size.x - circleCollider.bounds.size.x * 1/5;

				return Physics2D.BoxCast (new Vector2(x, y - collideBoxOffset), new Vector2 (s, collideBoxSize), 0, Vector2.down, 0, 1 << 0);
			}

			return false;
		}

		/// <summary>
		/// Side probes use the collider height: 4/5 of it tall and .01 wide, just outside the right
		/// edge.
		/// </summary>
		protected virtual bool CollidingRight() {

			if (boxCollider != null) {

				float y = boxCollider.bounds.center.y;
				float x = boxCollider.bounds.max.x;
				float s = boxCollider.bounds.size.y - boxCollider.bounds.size.y * 1/5;

				return Physics2D.BoxCast (new Vector2(x + collideBoxOffset, y), new Vector2 (collideBoxSize, s), 0, Vector2.right, 0, 1 << 0);

			} else if (circleCollider != null) {

				float y = circleCollider.bounds.center.y;
				float x = circleCollider.bounds.max.x;
				float s = circleCollider.bounds.size.y - circleCollider.bounds.size.y * 1/5;

				return Physics2D.BoxCast (new Vector2(x + collideBoxOffset, y), new Vector2 (collideBoxSize, s), 0, Vector2.right, 0, 1 << 0);
			}

			return false;
		}

		/// <summary>
		/// Mirror of CollidingRight on the left edge.
		/// </summary>
		protected virtual bool CollidingLeft() {

			if (boxCollider != null) {

				float y = boxCollider.bounds.center.y;
				float x = boxCollider.bounds.min.x;
				float s = boxCollider.bounds.size.y - boxCollider.bounds.size.y * 1/5;

				return Physics2D.BoxCast (new Vector2(x - collideBoxOffset, y), new Vector2 (collideBoxSize, s), 0, Vector2.left, 0, 1 << 0);

			} else if (circleCollider != null) {

				float y = circleCollider.bounds.center.y;
				float x = circleCollider.bounds.min.x;
				float s = circleCollider.bounds.size.y - circleCollider.bounds.size.y * 1/5;

				return Physics2D.BoxCast (new Vector2(x - collideBoxOffset, y), new Vector2 (collideBoxSize, s), 0, Vector2.left, 0, 1 << 0);
			}

			return false;
		}

		/// <summary>
		/// Editor drawing: the collider outline in red, plus, for a circle collider only, the four
		/// probe rectangles in green at the positions the Colliding methods cast.
		/// </summary>
		protected virtual void OnDrawGizmosSelected() {
			
			Gizmos.color = Color.red;

			if (boxCollider != null) {

				Gizmos.DrawWireCube (this.transform.position, new Vector3 (boxCollider.bounds.size.x, boxCollider.bounds.size.y, 1));

			} else if (circleCollider != null) {

				Gizmos.DrawWireCube (this.transform.position, new Vector3 (circleCollider.bounds.size.x, circleCollider.bounds.size.y, 1));

				// up
				Gizmos.color = Color.green;
				float x = circleCollider.bounds.center.x;
				float y = circleCollider.bounds.max.y;
				float s = circleCollider.bounds.size.x - circleCollider.bounds.size.x * 1/5;
				Gizmos.DrawWireCube (new Vector2(x, y + collideBoxOffset), new Vector2 (s, collideBoxSize));

				// down
				y = circleCollider.bounds.min.y;
				// The down probe reuses x and s from the up probe.
				Gizmos.DrawWireCube (new Vector2(x, y - collideBoxOffset), new Vector2 (s, collideBoxSize));

				// right
				y = circleCollider.bounds.center.y;
				x = circleCollider.bounds.max.x;
				// Side probes switch to the collider height for s.
				s = circleCollider.bounds.size.y - circleCollider.bounds.size.y * 1/5;
				Gizmos.DrawWireCube (new Vector2(x + collideBoxOffset, y), new Vector2 (collideBoxSize, s));

				// left
				x = circleCollider.bounds.min.x;
				Gizmos.DrawWireCube (new Vector2(x - collideBoxOffset, y), new Vector2 (collideBoxSize, s));

			}

		}

	}

}
