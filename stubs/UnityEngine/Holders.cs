// Stand-in for the game engine: plain holders for drawing, sound, animation, particles and UI, readable back.
using System.Collections.Generic;

namespace UnityEngine {
	public class Sprite : Object {
		internal readonly float width, height;
		/// <summary>Stand-in only: a blank placeholder of this size in world units.</summary>
		public Sprite(float width, float height) { this.width = width; this.height = height; }
	}

	public class SpriteRenderer : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		/// <summary>The sprite's size times |localScale| around the position.</summary>
		public Bounds bounds {
			get {
				Vector3 s = transform.localScale;
				return new Bounds(transform.position, sprite is null ? Vector3.zero
					: new Vector3(sprite.width * Mathf.Abs(s.x), sprite.height * Mathf.Abs(s.y), 0));
			}
		}
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour {
		Dictionary<string, int> integers = new Dictionary<string, int>();
		public RuntimeAnimatorController runtimeAnimatorController;
		public void SetInteger(string name, int value) { integers[name] = value; }
		public int GetInteger(string name) { return integers.TryGetValue(name, out int v) ? v : 0; }
		internal override void Cloned() { integers = new Dictionary<string, int>(integers); }
	}

	public class AudioClip : Object { }

	public static class AudioListener {
		public static float volume = 1;
	}

	public class AudioSource : Behaviour {
		public float volume = 1, pitch = 1;
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only sets a flag and plays nothing; isPlaying stays true until Stop, unlike Unity, where
		/// it turns false when a clip that does not loop ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip shot) { isPlaying = true; }
	}

	/// <summary>Plays on wake for duration seconds, or until stopped when it loops.</summary>
	public class ParticleSystem : Component {
		public float duration = 1;
		public bool loop;
		public bool enableEmission = true;
		bool playing;
		float since;

		void Awake() { Play(false); }

		public bool IsAlive(bool withChildren = true) {
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) {
				// Aliveness here rests only on loop and the time since Play, and enableEmission is
				// never read, whereas Unity counts the particles still alive.
				if (p.playing && (p.loop || Time.time - p.since < p.duration)) return true;
			}
			return false;
		}

		public void Play(bool withChildren = true) {
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) {
				p.playing = true;
				p.since = Time.time;
			}
		}

		public void Stop(bool withChildren = true) {
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) p.playing = false;
		}
	}

	public class TextMesh : Component {
		public string text;
		public int fontSize;
		public Color color = Color.white;
	}

	public class CanvasGroup : Behaviour {
		public float alpha = 1;
		public bool interactable = true;
	}

	/// <summary>Editor drawing; the stand-in draws nothing.</summary>
	public static class Gizmos {
		public static Color color;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class Slider : Behaviour {
		public float value;
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData { }

	public interface IPointerDownHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler {
		void OnPointerUp(PointerEventData eventData);
	}
}
