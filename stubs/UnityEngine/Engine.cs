// Stand-in for the game engine: the frame loop, message dispatch, time, random numbers and scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	/// <summary>Stand-in only: runs frames and clears the scene.</summary>
	public static class Engine {
		internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> pending = new List<GameObject>();
		internal static int frameCount;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Method(Type type, string name) {
			if (!methods.TryGetValue((type, name), out MethodInfo m)) {
				for (Type t = type; t != null && m == null; t = t.BaseType) {
					m = t.GetMethods(Any | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				}
				methods[(type, name)] = m;
			}
			return m;
		}

		/// <summary>Calls the named method on c when its class or a base has one, any access.</summary>
		internal static void Send(Component c, string name, object arg = null) {
			MethodInfo m = Method(c.GetType(), name);
			// A method that no class in the chain has is skipped silently here, unlike Unity's
			// SendMessage, which by default logs an error when nothing receives it.
			if (m == null) return;
			ParameterInfo[] p = m.GetParameters();
			object[] args = null;
			if (p.Length == 1) {
				Type type = p[0].ParameterType;
				args = new[] { arg == null || type.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, type) };
			}
			try {
				m.Invoke(c, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		static bool Runs(Component c) { return !c.destroyed && c.awoken && c.IsEnabled && c.gameObject.Live; }

		/// <summary>One frame: Starts, the body step, Update, coroutines, LateUpdate, destroys, a scene load.</summary>
		public static void Frame(float deltaTime) {
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<Component> live = objects.Where(g => g.Live).SelectMany(g => g.components).ToList();
			foreach (Component c in live) {
				if (!c.started && Runs(c)) {
					c.started = true;
					Send(c, "Start");
				}
			}
			// Bodies step once per frame by the frame's deltaTime, unlike Unity, which steps
			// physics on its own fixed timestep.
			Rigidbody2D.Step(deltaTime);
			foreach (Component c in live) {
				if (c.started && Runs(c)) Send(c, "Update");
			}
			foreach (MonoBehaviour m in live.OfType<MonoBehaviour>()) {
				foreach (Coroutine r in m.routines.ToArray()) {
					if (Runs(m) && r.frame != frameCount && !r.Step(deltaTime)) m.routines.Remove(r);
				}
			}
			foreach (Component c in live) {
				if (c.started && Runs(c)) Send(c, "LateUpdate");
			}
			while (pending.Count > 0) {
				GameObject g = pending[0];
				pending.RemoveAt(0);
				g.Kill();
			}
			SceneManager.Build();
		}

		/// <summary>Destroys every object at once, kept ones too, and clears the input.</summary>
		public static void Reset() {
			foreach (GameObject g in objects.ToArray()) {
				if (g.transform.parent is null) g.Kill();
			}
			objects.Clear();
			pending.Clear();
			SceneManager.next = null;
			Input.Clear();
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Random {
		static System.Random rng = new System.Random();
		public static float value { get { return (float)rng.NextDouble(); } }
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + value * (max - min); }
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string next;

		/// <summary>Stand-in only: names the code that builds a scene.</summary>
		public static void Register(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string sceneName) {
			// An unregistered name is ignored without a message here, while Unity logs an error
			// for a scene it cannot load.
			if (scenes.ContainsKey(sceneName)) next = sceneName;
		}

		internal static void Build() {
			if (next == null) return;
			string name = next;
			next = null;
			foreach (GameObject g in Engine.objects.ToArray()) {
				if (g.transform.parent is null && !g.kept) g.Kill();
			}
			scenes[name]();
		}
	}
}
