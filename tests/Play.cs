/*
 * Builds seeded scenes, steps time and searches the scene by name or type. Parallel runs are
 * disabled, so tests run one at a time on the shared engine scene.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
	/// <summary>Builds scenes as the start does and runs their frames.</summary>
	static class Play {
		public static void Scene(string name, int seed = 1) {
			Random.InitState(seed);
			Assert.True(Scenes.Build(name));
		}

		public static void Wait(float seconds) { Program.Wait(seconds); }

		/// <summary>
		/// One frame is one sixtieth of a second.
		/// </summary>
		public static void Frame() { Engine.Frame(1 / 60f); }

		public static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

		public static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

		public static int Count(string name) { return All<Transform>().Count(t => t.gameObject.name == name); }
	}
}
