// Stand-in for the game engine: the camera and the input that the start or a test sets.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum KeyCode { None, Return, Space, A, D, S, W, UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1, Mouse2 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, int> down = new Dictionary<KeyCode, int>(), up = new Dictionary<KeyCode, int>();
		static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static Vector2 mouseScrollDelta { get; set; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.TryGetValue(key, out int f) && f == Engine.frameCount; }
		public static bool GetKeyUp(KeyCode key) { return up.TryGetValue(key, out int f) && f == Engine.frameCount; }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		/// <summary>Stand-in only: holds or lets go a key; down and up hold for the next frame.</summary>
		public static void SetKey(KeyCode key, bool pressed) {
			if (pressed ? held.Add(key) : held.Remove(key)) (pressed ? down : up)[key] = Engine.frameCount + 1;
		}

		/// <summary>Stand-in only.</summary>
		public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }

		/// <summary>Stand-in only: the touches of the frames to come.</summary>
		public static void SetTouches(params Touch[] current) { touches = current; }

		internal static void Clear() {
			held.Clear();
			down.Clear();
			up.Clear();
			touches = new Touch[0];
			mousePosition = Vector3.zero;
			mouseScrollDelta = Vector2.zero;
		}
	}

	public class Camera : Behaviour {
		public bool orthographic;
		public float orthographicSize = 5;
		/// <summary>
		/// The screen size is fixed at 1280 by 720 here, unlike Unity, which reports the size the
		/// camera renders to.
		/// </summary>
		public int pixelWidth { get { return 1280; } }
		public int pixelHeight { get { return 720; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		/// <summary>The first enabled camera on an active object.</summary>
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x / pixelWidth - 0.5f) * 2 * orthographicSize * aspect,
				p.y + (position.y / pixelHeight - 0.5f) * 2 * orthographicSize, p.z + position.z);
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(position), Vector3.forward); }
	}
}
