// Stand-in for the game engine: positions, parents and turning.
using System.Collections.Generic;

namespace UnityEngine {
	public enum Space { World, Self }

	public class Transform : Component {
		Transform up;
		Vector3 angles;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>Read back in 0..360, as the engine does.</summary>
		public Vector3 localEulerAngles {
			get { return angles; }
			set { angles = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360)); }
		}

		/// <summary>The parent's world position plus localPosition.</summary>
		public Vector3 position {
			// Parent rotation and scale are ignored, the world position being a plain sum, unlike
			// Unity, which scales and turns localPosition by the parent's transform.
			get { return up is null ? localPosition : up.position + localPosition; }
			set { localPosition = up is null ? value : value - up.position; }
		}

		/// <summary>Setting it keeps the world position.</summary>
		public Transform parent {
			get { return up; }
			set {
				Vector3 world = position;
				if (!(up is null)) up.children.Remove(this);
				up = value;
				if (!(value is null)) {
					value.children.Add(this);
					if (value.gameObject.asset) gameObject.MakeAsset();
				}
				position = world;
			}
		}

		public Transform root { get { return up is null ? this : up.root; } }
		public int childCount { get { return children.Count; } }

		public void Translate(Vector3 translation, Space relativeTo) {
			if (relativeTo == Space.Self) {
				Turn(ref translation.x, ref translation.y, angles.z);
				Turn(ref translation.y, ref translation.z, angles.x);
				Turn(ref translation.z, ref translation.x, angles.y);
			}
			position += translation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Vector3 k = axis.normalized, v = position - point;
			float r = angle * Mathf.Deg2Rad, cos = Mathf.Cos(r), sin = Mathf.Sin(r), dot = k.x * v.x + k.y * v.y + k.z * v.z;
			Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
			position = point + v * cos + cross * sin + k * (dot * (1 - cos));
			localEulerAngles = angles + k * angle;
		}

		static void Turn(ref float a, ref float b, float degrees) {
			float r = degrees * Mathf.Deg2Rad, cos = Mathf.Cos(r), sin = Mathf.Sin(r), turned = a * cos - b * sin;
			b = a * sin + b * cos;
			a = turned;
		}
	}

	public class RectTransform : Transform { }
}
