/*
 * Singleton base. The instance getter finds an existing T or creates a GameObject named after T
 * and adds one. Awake keeps the first instance across scene loads and destroys later duplicates.
 */
using UnityEngine;

namespace Base {
	public abstract class BaseSingleton <T> : BaseMonoBehaviour
		where T : BaseMonoBehaviour {
		protected static T _instance = null;
		
		public static T instance {
			get {
				if (_instance == null) {
					_instance = FindObjectOfType<T>();
					if (_instance == null) {
						GameObject g = new GameObject(typeof(T).Name);
						_instance = g.AddComponent<T>();
					}
				}
				return _instance;
			}
		}
		
		protected virtual void Awake () {
			if (_instance == null || _instance == this) {
				_instance = this as T;
				DontDestroyOnLoad(gameObject);
			} else {
				Destroy(gameObject);
			}
		}
	}
}
