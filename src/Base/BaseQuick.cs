/*
 * Static helpers for pause-aware frame time and the world bounds of the main orthographic camera.
 * BaseRandomer hands out division indexes from 0 to divs-1, either randomly without repeats until
 * all are used, or in a cycle.
 */
using UnityEngine;
using Game;

namespace Base {
	public class BaseQuick {
		public delegate void SimpleDelegate();

		public static float deltatime {
			get {
				// Returns 0 while paused, so movement scaled by it stops; assigning to the
				// property has no effect.
				return StateManager.instance.paused ? 0 : Time.deltaTime;
			}
			set {
				
			}
		}

		public static Vector2 GetCameraWorldSize() {
			// Orthographic size is half the view height, so size 5 and aspect 1.6 give a view 16
			// by 10 world units.
			return new Vector2(Camera.main.orthographicSize * Camera.main.aspect * 2,Camera.main.orthographicSize * 2);
		}

		public static Vector2 GetCameraWorldHalfSize() {
			return new Vector2(Camera.main.orthographicSize * Camera.main.aspect,Camera.main.orthographicSize);
		}
		
		public static float GetCameraWorldLeft() {
			return Camera.main.transform.position.x - GetCameraWorldHalfSize().x;
		}
		
		public static float GetCameraWorldRight() {
			return Camera.main.transform.position.x + GetCameraWorldHalfSize().x;
		}

		public static float GetCameralWorldBottom() {
			return Camera.main.transform.position.y - GetCameraWorldHalfSize().y;
		}

		public static float GetCameraWorldTop() {
			return Camera.main.transform.position.y + GetCameraWorldHalfSize().y;
		}
	}

	public class BaseRandomer {
		private bool[] used;
		private int divs = 4;
		private int currentCount;
		
		public BaseRandomer(int divisions) {
			divs = divisions;
			used = new bool[divs];
		}
		
		public void Reset() {
			// Scaling by divs - 0.001 keeps the index below divs even when Random.value is 1: with
			// divs 4 that gives floor(3.999) = 3. This also sets a random start for the ordered
			// cycle.
			currentCount = Mathf.FloorToInt(UnityEngine.Random.value * (divs - 0.001f));
			for (int i = 0; i < divs; i++) {
				used[i] = false;
			}
		}
		
		public int GetRandomDivision() {
			// Once every index has been used the set is cleared; the loop then retries random
			// picks until it finds an unused one.
			if (AllUsed()) Reset();
			while (true) {
				int division = Mathf.FloorToInt(UnityEngine.Random.value * (divs - 0.001f));
				if (!used[division]) {
					used[division] = true;
					return division;
				}
			}
		}
		
		public int GetOrderedDivision() {
			// Cycles through 0..divs-1, the same indexes as the random divisions.
			if (currentCount == divs - 1) {
				currentCount = 0;
			}
			else {
				currentCount++;
			}
			return currentCount;
		}
		
		private bool AllUsed() {
			for (int i = 0; i < divs; i++) {
				if (used[i] == false) return false;
			}
			return true;
		}
	}
}
