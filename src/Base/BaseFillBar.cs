/*
 * Keeps a bar's horizontal scale equal to a clamped fill fraction, while it moves, shows, hides,
 * reparents and destroys the bar's parent object rather than the bar itself. When a target is set,
 * the parent is placed at the target's position plus an offset every frame. Awake must run before
 * the other public methods because they all use the cached parent.
 */
using UnityEngine;

namespace Base {
	public class BaseFillBar : BaseMonoBehaviour {
		private GameObject follow;
		private Vector3 followOffset;
		private GameObject parent;

		private float _percent = 1f;

		public float percent {
			get {
				return _percent;
			}
			set {
				_percent = value;
				UpdatePercent();
			}
		}
		
		void Awake() {
			// The bar must sit under a parent transform; that parent is what gets moved, toggled
			// and destroyed.
			parent = gameObject.transform.parent.gameObject;
		}
		
		private void UpdatePercent() {
			// Stores the clamped value back, so setting 1.4 leaves percent at 1 and a local x
			// scale of 1.
			_percent = Mathf.Clamp(_percent,0,1f);
			transform.localScale = new Vector3(_percent,1f,1f);
		}

		private void UpdatePosition() {
			if (follow != null) {
				// The Vector2 offset becomes a Vector3 with z 0, so the parent keeps the target's
				// z.
				parent.transform.position = follow.transform.position + followOffset;
			}
		}

		public void SetParent(GameObject g) {
			parent.transform.parent = g.transform;
		}

		public void FollowObject(GameObject g, Vector2 offset) {
			follow = g;
			followOffset = offset;
		}

		void Update() {
			UpdatePosition();
		}

		public void Show(bool s) {
			parent.SetActive(s);
			if (s) {
				UpdatePosition();
			}
		}

		public void Delete() {
			Object.Destroy(parent);
		}
	}
}
