/*
 * Keeps the latest awakened instance in a static field and loads scenes by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Base;

namespace Demo {
	public class DemoMenuLogic : BaseGameLogic {

		public static DemoMenuLogic instance = null;

		protected override void Awake () {
			instance = this;
		}

		public void LoadScene(string name) {
			SceneManager.LoadScene (name);
		}

    }
}
