/*
 * Caches the state, sound and input manager singletons in Awake so that subclasses can use them.
 */
using UnityEngine;
using Game;

namespace Base {
	public class BaseGameLogic : BaseMonoBehaviour {
		protected StateManager stateManager;
		protected SoundManager soundManager;
		protected InputManager inputManager;
		
		protected virtual void Awake () {
			stateManager = StateManager.instance;
			soundManager = SoundManager.instance;
			inputManager = InputManager.instance;
		}
	}
}
