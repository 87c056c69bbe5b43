// Stand-in for the game engine: objects, components, their lifecycle messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		/// <summary>A component's name is its GameObject's.</summary>
		public string name {
			get { return this is Component c ? c.gameObject.name : objectName; }
			set {
				if (this is Component c) c.gameObject.name = value;
				else objectName = value;
			}
		}

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool aGone = !a, bGone = !b;
			return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Clones a GameObject (or a component's GameObject) with its children and wakes the clone.</summary>
		public static Object Instantiate(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = source.Clone(null, map);
			clone.name = source.name + "(Clone)";
			foreach (Object o in map.Values) {
				if (o is Component c && !(c is Transform)) c.Remap(map);
			}
			clone.Enter();
			return map[original];
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object o) {
			// Both branches cast to GameObject, so passing a component here throws
			// InvalidCastException, unlike Unity, which removes only that component at the end of
			// the frame.
			if (o && !Engine.pending.Contains((GameObject)o)) Engine.pending.Add((GameObject)o);
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}

		public static void DontDestroyOnLoad(Object o) {
			GameObject g = o as GameObject ?? ((Component)o).gameObject;
			g.transform.root.gameObject.kept = true;
		}

		internal object Copy() { return MemberwiseClone(); }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, asset, kept;
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, false, true) { }

		public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)), true) {
			foreach (Type t in components) {
				if (t != typeof(RectTransform)) AddComponent(t);
			}
		}

		GameObject(string name, bool rect, bool scene) {
			this.name = name;
			transform = rect ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (scene) Engine.objects.Add(this);
			else asset = true;
		}

		/// <summary>Stand-in only: an asset outside the scene, as a prefab is.</summary>
		public static GameObject CreatePrefab(string name) { return new GameObject(name, false, false); }

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}
		internal bool Live { get { return !asset && activeInHierarchy; } }

		internal IEnumerable<GameObject> Tree() {
			yield return this;
			foreach (Transform child in transform.children.ToArray()) {
				foreach (GameObject g in child.gameObject.Tree()) yield return g;
			}
		}

		public void SetActive(bool value) {
			if (active == value) return;
			List<GameObject> leaving = value ? null : Tree().Where(g => g.Live).ToList();
			active = value;
			if (value) {
				Enter();
				return;
			}
			foreach (GameObject g in leaving) {
				foreach (Component c in g.components.ToArray()) {
					if (c.awoken && c.IsEnabled) Engine.Send(c, "OnDisable");
					if (c is MonoBehaviour m) m.routines.Clear();
				}
			}
		}

		/// <summary>Wakes what is newly live in this tree: Awake once, then OnEnable.</summary>
		internal void Enter() {
			foreach (GameObject g in Tree().ToList()) {
				if (!g.Live) continue;
				foreach (Component c in g.components.ToArray()) {
					if (!c.awoken) c.Wake();
					else if (c.IsEnabled) Engine.Send(c, "OnEnable");
				}
			}
		}

		internal void MakeAsset() {
			foreach (GameObject g in Tree()) {
				g.asset = true;
				Engine.objects.Remove(g);
			}
		}

		internal GameObject Clone(Transform parent, Dictionary<Object, Object> map) {
			GameObject g = new GameObject(name, transform is RectTransform, true);
			g.layer = layer;
			g.active = active;
			map[this] = g;
			map[transform] = g.transform;
			g.transform.localPosition = transform.localPosition;
			g.transform.localScale = transform.localScale;
			g.transform.localEulerAngles = transform.localEulerAngles;
			g.transform.parent = parent;
			foreach (Component c in components) {
				if (c is Transform) continue;
				// Copy is a shallow field copy, so a list or array field is shared by the original
				// and the clone, unlike Unity, which gives the clone its own copy of each
				// serialized field; Cloned is the hook that splits such state.
				Component k = (Component)c.Copy();
				k.gameObject = g;
				k.awoken = k.started = false;
				k.Cloned();
				g.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in transform.children) child.gameObject.Clone(g.transform, map);
			return g;
		}

		internal void Kill() {
			if (destroyed) return;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
			bool live = Live;
			foreach (Component c in components.ToArray()) {
				if (live && c.awoken && c.IsEnabled) Engine.Send(c, "OnDisable");
				if (c.awoken) Engine.Send(c, "OnDestroy");
				c.destroyed = true;
			}
			destroyed = true;
			if (!(transform.parent is null)) transform.parent.children.Remove(transform);
			Engine.objects.Remove(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (Live) c.Wake();
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T t) return t;
			}
			return default(T);
		}

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() { return Tree().SelectMany(g => g.components).OfType<T>().ToArray(); }

		public void SendMessage(string methodName, object value = null) {
			foreach (Component c in components.ToArray()) Engine.Send(c, methodName, value);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) {
			// The options argument is ignored, unlike Unity, whose RequireReceiver option reports
			// an error when no component has the method.
			foreach (GameObject g in Tree().ToList()) g.SendMessage(methodName);
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		internal bool awoken, started;
		internal virtual bool IsEnabled { get { return true; } }

		internal void Wake() {
			awoken = true;
			Engine.Send(this, "Awake");
			if (IsEnabled && gameObject.Live) Engine.Send(this, "OnEnable");
		}

		/// <summary>Gives a fresh copy its own state where a field copy would share it.</summary>
		internal virtual void Cloned() { }

		internal void Remap(Dictionary<Object, Object> map) {
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (var f in t.GetFields(Engine.Any | System.Reflection.BindingFlags.DeclaredOnly)) {
					if (f.GetValue(this) is Object o && map.TryGetValue(o, out Object n)) f.SetValue(this, n);
				}
			}
		}

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (awoken && gameObject.Live) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
		internal override bool IsEnabled { get { return on; } }
	}

	public class MonoBehaviour : Behaviour {
		internal List<Coroutine> routines = new List<Coroutine>();

		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
		}

		/// <summary>Runs to the first yield now, then on after each later Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine(routine);
			if (c.Step(0)) routines.Add(c);
			return c;
		}

		internal override void Cloned() { routines = new List<Coroutine>(); }
	}

	public sealed class Coroutine {
		readonly IEnumerator routine;
		float wait;
		internal readonly int frame;

		internal Coroutine(IEnumerator routine) {
			this.routine = routine;
			frame = Engine.frameCount;
		}

		/// <summary>False once the routine has ended.</summary>
		internal bool Step(float deltaTime) {
			wait -= deltaTime;
			if (wait > 0) return true;
			if (!routine.MoveNext()) return false;
			wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
			return true;
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is discarded and AddComponent never reads this attribute, so nothing required
		/// is added, unlike Unity, whose AddComponent adds the required component too.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute {
		public ContextMenu(string itemName) { }
	}
}
