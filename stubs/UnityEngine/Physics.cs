// Stand-in for the game engine: 2D colliders as boxes, ray and box queries, and plain bodies.
using System.Linq;

namespace UnityEngine {
	public class Collider2D : Behaviour {
		public Vector2 offset;
		internal virtual Vector2 Size { get { return Vector2.zero; } }
		public Bounds bounds {
			get {
				Vector3 p = transform.position, s = transform.localScale;
				return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z),
					new Vector2(Mathf.Abs(Size.x * s.x), Mathf.Abs(Size.y * s.y)));
			}
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		internal override Vector2 Size { get { return size; } }
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
		/// <summary>
		/// A circle is treated as its bounding square in every query here, unlike Unity, which
		/// tests the round shape.
		/// </summary>
		internal override Vector2 Size { get { return new Vector2(radius * 2, radius * 2); } }
	}

	public struct RaycastHit2D {
		public Collider2D collider { get; }
		public Vector2 point { get; }
		public Transform transform { get { return collider is null ? null : collider.transform; } }
		internal RaycastHit2D(Collider2D collider, Vector2 point) { this.collider = collider; this.point = point; }
		public static implicit operator bool(RaycastHit2D hit) { return !(hit.collider is null); }
	}

	public static class Physics2D {
		const float Touch = 1e-4f;

		static Collider2D[] Colliders(int layerMask) {
			return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0).ToArray();
		}

		/// <summary>The nearest collider the ray meets within distance; a zero direction tests the point.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) {
			RaycastHit2D best = default(RaycastHit2D);
			float bestT = float.PositiveInfinity;
			Vector2 d = direction.normalized;
			foreach (Collider2D c in Colliders(layerMask)) {
				Vector3 min = c.bounds.min, max = c.bounds.max;
				float enter = 0, exit = float.PositiveInfinity;
				if (Clip(origin.x, d.x, min.x, max.x, ref enter, ref exit) && Clip(origin.y, d.y, min.y, max.y, ref enter, ref exit)
					&& enter <= distance && enter < bestT) {
					bestT = enter;
					best = new RaycastHit2D(c, origin + d * enter);
				}
			}
			return best;
		}

		static bool Clip(float o, float d, float min, float max, ref float enter, ref float exit) {
			if (d == 0) return o >= min && o <= max;
			float a = (min - o) / d, b = (max - o) / d;
			enter = Mathf.Max(enter, Mathf.Min(a, b));
			exit = Mathf.Min(exit, Mathf.Max(a, b));
			return enter <= exit;
		}

		/// <summary>A collider that the box, swept along direction for distance, overlaps; touching edges do not count.</summary>
		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) {
			Vector2 end = origin + direction.normalized * distance;
			Bounds box = new Bounds((origin + end) / 2, new Vector2(Mathf.Abs(end.x - origin.x) + size.x, Mathf.Abs(end.y - origin.y) + size.y));
			// The angle is ignored and any collider in the whole swept box is taken, with origin
			// as the point, unlike Unity, which returns the first hit along the sweep and its
			// contact point.
			Collider2D hit = Overlap(box, layerMask, null);
			return new RaycastHit2D(hit, origin);
		}

		internal static Collider2D Overlap(Bounds box, int layerMask, Collider2D except) {
			return Colliders(layerMask).FirstOrDefault(c => {
				if (c == except) return false;
				Bounds b = c.bounds;
				return Mathf.Min(box.max.x, b.max.x) - Mathf.Max(box.min.x, b.min.x) > Touch
					&& Mathf.Min(box.max.y, b.max.y) - Mathf.Max(box.min.y, b.min.y) > Touch;
			});
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;
		public bool isKinematic;

		/// <summary>Adds gravity, then moves each axis unless the move would overlap another collider.</summary>
		internal static void Step(float deltaTime) {
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) {
				if (body.isKinematic) continue;
				body.velocity.y -= 9.81f * body.gravityScale * deltaTime;
				if (!body.Moved(new Vector2(body.velocity.x * deltaTime, 0))) body.velocity.x = 0;
				if (!body.Moved(new Vector2(0, body.velocity.y * deltaTime))) body.velocity.y = 0;
			}
		}

		/// <summary>Moves the body unless its collider would then overlap another; false when it stays.</summary>
		bool Moved(Vector2 move) {
			Collider2D own = GetComponent<Collider2D>();
			if (!(own is null) && own.enabled) {
				Bounds b = own.bounds;
				b.center += (Vector3)move;
				if (Physics2D.Overlap(b, -1, own) != null) return false;
			}
			transform.position += (Vector3)move;
			return true;
		}
	}
}
