/*
 * Singleton base holding a paused flag, set through the virtual Pause.
 */
using UnityEngine;

namespace Base {
	public abstract class BaseStateManager <T> : BaseSingleton<T> where T : BaseStateManager<T> {
		public bool paused = false;
		
		public virtual void Pause (bool p) {
			paused = p;
		}
	}
}
