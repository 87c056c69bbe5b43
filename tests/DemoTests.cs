using Base;
using Demo;
using Game;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>The camera, input and player scenes as the start builds them.</summary>
	public class DemoTests {
		static Camera Cam { get { return Camera.main; } }
		/// <summary>
		/// Looked up again on every use, so each test sees the component of the scene it has just
		/// loaded.
		/// </summary>
		static BaseCameraLogic View { get { return Cam.GetComponent<BaseCameraLogic>(); } }

		/// <summary>Moves the pointer and runs a frame, pressing or letting go when asked.</summary>
		static void Mouse(float x, float y, bool? down = null) {
			Input.mousePosition = new Vector3(x, y);
			// Null leaves the button as it is, so a call without the third argument moves the
			// pointer with the button still held, which is how a drag is made.
			if (down != null) Input.SetMouseButton(0, down.Value);
			Play.Frame();
		}

		static void Tap(float x, float y) {
			Mouse(x, y, true);
			Mouse(x, y, false);
		}

		/// <summary>
		/// Every touch sits at height 360 and only x varies, so a pinch is just the fingers'
		/// horizontal spread; an empty call clears all touches.
		/// </summary>
		static void Touches(params (TouchPhase phase, float x, int finger)[] touches) {
			Input.SetTouches(System.Array.ConvertAll(touches, t => new Touch { phase = t.phase, position = new Vector2(t.x, 360), fingerId = t.finger }));
			Play.Frame();
		}

		/// <summary>
		/// Find matches only objects active in the hierarchy, so a deactivated button also counts
		/// as missing.
		/// </summary>
		static bool Exists(string name) { return GameObject.Find(name) != null; }

		[Fact]
		public void CameraResetsAndFollowsThePlayer() {
			Play.Scene("DemoPlatformer");
			// Before any input the camera shows the opening view, centred at (6.4, 3.6) with
			// half-height 3.6.
			Play.Frame();
			Assert.Equal(new Vector3(6.4f, 3.6f, 0), Cam.transform.position);
			Assert.Equal(3.6f, Cam.orthographicSize);
			// With Space held, three seconds later the camera has moved and zoomed to about 3 in
			// both x and size.
			Input.SetKey(KeyCode.Space, true);
			Play.Wait(3);
			Assert.InRange(Cam.transform.position.x, 3, 3.1f);
			Assert.InRange(Cam.orthographicSize, 3, 3.1f);
			// With followY off the size keeps shrinking, to about 1.7 after three more seconds.
			View.followY = false;
			Play.Wait(3);
			Assert.InRange(Cam.orthographicSize, 1.68f, 1.8f);
		}

		[Fact]
		public void CameraZoomAndViewStayInsideTheBounds() {
			Play.Scene("DemoButtonGrid");
			Play.Frame();
			// A requested size of 10 ends at 5, so the zoom stops at an upper limit.
			View.ZoomCamera(10, 0.5f);
			Play.Wait(1);
			Assert.Equal(5, Cam.orthographicSize);
			View.boundX = View.boundY = true;
			Play.Frame();
			Assert.Equal(new Vector3(6.4f, 3.6f, 0), Cam.transform.position);
			// A requested size of 1 ends at 2, the lower limit.
			View.ZoomCamera(1, 0.5f);
			Play.Wait(1);
			// The move asks for far left and up; at size 2 the view is held with its top edge at
			// 5.2 + 2 = 7.2, the opening view's top (3.6 + 3.6), and its left edge at 2·aspect −
			// 2·aspect = 0.
			View.MoveCamera(new Vector2(-10, 20), 0.5f);
			Play.Wait(1);
			Assert.Equal(2, Cam.orthographicSize);
			Assert.Equal(2 * Cam.aspect, Cam.transform.position.x, 3);
			Assert.Equal(5.2f, Cam.transform.position.y, 3);
		}

		[Fact]
		public void TapsRemoveButtonsWhileDragWheelAndPinchMoveAndZoomTheCamera() {
			Play.Scene("DemoButtonGrid");
			Play.Frame();
			// The centre tap removes Button5 within the tap's two frames, while Button1 fades
			// first: partway at 0.25 s and gone by 0.75 s.
			Tap(640, 360);
			Assert.False(Exists("Button5"));
			Tap(440, 560);
			Play.Wait(0.25f);
			Assert.InRange(GameObject.Find("Button1").GetColorA(), 0.1f, 0.9f);
			Play.Wait(0.5f);
			Assert.False(Exists("Button1"));
			// The corner tap hits nothing; seven buttons are left after the two removals.
			Tap(100, 100);
			Assert.Equal(7, Play.All<DemoButtonGridBtn>().Length);

			// Dragging 100 pixels right moves the camera from 6.4 to 5.4, one unit the other way.
			Mouse(500, 500, true);
			Mouse(600, 500);
			Mouse(600, 500, false);
			Play.Wait(0.1f);
			Assert.Equal(5.4f, Cam.transform.position.x, 3);
			// The wheel value is cleared after one frame so that only a single scroll of 3 is
			// read; the size settles at 3.1.
			Input.mouseScrollDelta = new Vector2(0, 3);
			Play.Frame();
			Input.mouseScrollDelta = Vector2.zero;
			Play.Wait(0.2f);
			Assert.Equal(3.1f, Cam.orthographicSize, 3);
			// Spreading two fingers from 200 to 400 pixels apart takes the size from 3.1 back to
			// 3.6.
			Touches((TouchPhase.Began, 500, 0), (TouchPhase.Began, 700, 1));
			Touches((TouchPhase.Moved, 400, 0), (TouchPhase.Moved, 800, 1));
			Touches();
			Play.Wait(0.2f);
			Assert.Equal(3.6f, Cam.orthographicSize, 3);
		}

		[Fact]
		public void PressesThatSwipeMoveChangeFingerOrMissTheTopGroupDoNotPress() {
			Play.Scene("DemoButtonGrid");
			View.canSwipe = true;
			Play.Frame();
			// A 60-pixel drag leaves the camera at 6.4 but 80 pixels moves it, so the swipe
			// threshold lies between the two.
			Mouse(500, 500, true);
			Mouse(560, 500);
			Play.Wait(0.1f);
			Assert.Equal(6.4f, Cam.transform.position.x);
			Mouse(580, 500);
			Play.Wait(0.1f);
			Assert.True(Cam.transform.position.x < 6.4f);
			Mouse(580, 500, false);

			float x = Cam.transform.position.x;
			// A press that wanders 20 pixels and comes back, and a touch that begins with finger 0
			// but ends with finger 1, both leave Button5 standing.
			Mouse(640, 360, true);
			Mouse(660, 360);
			Mouse(640, 360);
			Mouse(640, 360, false);
			Touches((TouchPhase.Began, 640, 0));
			Touches((TouchPhase.Ended, 640, 1));
			Touches();
			Assert.True(Exists("Button5"));

			// The changed flag is raised before the frame; after that frame the manager reports 2,
			// Button6's group, as its top group.
			GameObject.Find("Button4").GetComponent<BaseInputListener>().inputGroup = 1;
			GameObject.Find("Button6").GetComponent<BaseInputListener>().inputGroup = 2;
			BaseInputManager<InputManager>.inputListenerChanged = true;
			Play.Frame();
			Assert.Equal(2, InputManager.instance.topGroup);
			// (x − 6.4) × −100 turns the camera's drift into pixels at 100 per unit, opposite to
			// the camera, as in the drag above; Button4, in group 1, survives, while Button6 and
			// Button5 are removed.
			Tap(440 + (x - 6.4f) * -100, 360);
			Assert.True(Exists("Button4"));
			Tap(840 + (x - 6.4f) * -100, 360);
			Assert.False(Exists("Button6"));
			Tap(640 + (x - 6.4f) * -100, 360);
			Assert.False(Exists("Button5"));
		}

		[Fact]
		public void PlatformerPlayerWakesLandsRunsJumpsDiesAndRespawns() {
			// For the first half second the player stays hidden at its start height of 3.
			Play.Scene("DemoPlatformer");
			Play.Wait(0.5f);
			DemoPlatformerPlayerController player = Play.Find<DemoPlatformerPlayerController>("Player");
			Assert.False(player.GetComponent<SpriteRenderer>().enabled);
			Assert.Equal(3, player.transform.position.y);
			// Space is held for one frame only; a second later the player is playing, visible and
			// standing near y 1.25.
			Input.SetKey(KeyCode.Space, true);
			Play.Frame();
			Input.SetKey(KeyCode.Space, false);
			Play.Wait(1);
			Assert.True(player.playing && player.standing && player.GetComponent<SpriteRenderer>().enabled);
			Assert.InRange(player.transform.position.y, 1.25f, 1.26f);
			Input.SetKey(KeyCode.RightArrow, true);
			Play.Wait(1);
			Input.SetKey(KeyCode.RightArrow, false);
			Assert.InRange(player.transform.position.x, 6.4f, 6.5f);
			// UpArrow lifts the player above y 2 within 0.3 s, and it stands again by 1.8 s.
			Input.SetKey(KeyCode.UpArrow, true);
			Play.Wait(0.3f);
			Assert.True(player.transform.position.y > 2);
			Play.Wait(1.5f);
			Assert.True(player.standing);

			// 150 damage kills at once, with lives reading 999 and the sprite hidden; 1.1 s later
			// the player is back with 100 health near x 3.
			player.TakeDamage(150);
			Assert.True(player.dead);
			Assert.Equal(999, player.lives);
			Assert.False(player.GetComponent<SpriteRenderer>().enabled);
			Play.Wait(1.1f);
			Assert.False(player.dead);
			Assert.Equal(100, player.health);
			Assert.Equal(3, player.transform.position.x, 1);
		}

		[Fact]
		public void TopDownPlayersMoveWithTheirOwnKeysAndTurnToTheirLook() {
			Play.Scene("DemoTopDown");
			Play.Frame();
			Input.SetKey(KeyCode.Space, true);
			Play.Frame();
			Input.SetKey(KeyCode.Space, false);
			DemoTopDownPlayerController one = Play.Find<DemoTopDownPlayerController>("Player1");
			DemoTopDownPlayerController two = Play.Find<DemoTopDownPlayerController>("Player2");
			// UpArrow moves only Player1 and A moves only Player2, so Player1's x stays 4 and
			// Player2's y stays 3.6.
			Input.SetKey(KeyCode.UpArrow, true);
			Input.SetKey(KeyCode.A, true);
			// Setting lookDirection up turns Player2 to 90 degrees on z, while Player1, given
			// none, stays at 0.
			two.lookDirection = Vector2.up;
			Play.Wait(0.5f);
			Assert.Equal(4, one.transform.position.x);
			Assert.InRange(one.transform.position.y, 5.25f, 5.35f);
			Assert.InRange(two.transform.position.x, 7.05f, 7.15f);
			Assert.Equal(3.6f, two.transform.position.y);
			Assert.Equal(90, two.transform.localEulerAngles.z, 2);
			Assert.Equal(0, one.transform.localEulerAngles.z);
		}

		[Fact]
		public void PlayersStayDownWithoutLivesCannotDieInvulnerableAndSideProbesStopThem() {
			Play.Scene("DemoTopDown");
			Play.Frame();
			DemoTopDownPlayerController two = Play.Find<DemoTopDownPlayerController>("Player2");
			// Damage right after StartPlaying takes health to 0 without death; two frames later,
			// with lives set to 1, a single point kills.
			two.StartPlaying();
			two.TakeDamage(150);
			Assert.False(two.dead);
			Assert.Equal(0, two.health);
			Play.Frame();
			Play.Frame();
			two.lives = 1;
			two.TakeDamage(1);
			Assert.True(two.dead);
			// With no life left the player is still dead and hidden two seconds on.
			Play.Wait(2);
			Assert.True(two.dead);
			Assert.False(two.GetComponent<SpriteRenderer>().enabled);

			DemoTopDownPlayerController one = Play.Find<DemoTopDownPlayerController>("Player1");
			one.StartPlaying();
			// Holding LeftArrow for two seconds stops Player1 near x 0.78; after
			// ChangePosX(0.755), one frame leaves its horizontal velocity at 0 while the key is
			// still held.
			Input.SetKey(KeyCode.LeftArrow, true);
			Play.Wait(2);
			Assert.InRange(one.transform.position.x, 0.75f, 0.81f);
			one.ChangePosX(0.755f);
			Play.Frame();
			Assert.Equal(0, one.GetComponent<Rigidbody2D>().velocity.x);
		}
	}
}
