using UnityEngine;

namespace Base {
	/// <summary>
	/// Extension helpers for 2D sprites. Measuring and edge-aligning use the SpriteRenderer's world
	/// bounds when a sprite is assigned; otherwise they fall back to the transform position (or a
	/// 1x1 size), so an object with no sprite is treated as a point.
	/// </summary>
	public static class BaseExtensions  {

		#region GetSizeCenter

		/** Returns the width & height of the game object */
		public static Vector2 GetSize(this GameObject g) {
			SpriteRenderer r = g.GetComponent<SpriteRenderer>();
			if (r != null && r.sprite != null) {
				return new Vector2(r.bounds.size.x, r.bounds.size.y);
			}
			// Fallback when there is no renderer or no sprite, so callers never get a zero size to
			// divide by.
			return Vector2.one;
		}

		/** Returns the center of the game object */
		public static Vector2 GetCenter(this GameObject g) {
			SpriteRenderer r = g.GetComponent<SpriteRenderer>();
			if (r != null && r.sprite != null) {
				return new Vector2(r.bounds.center.x, r.bounds.center.y);
			}
			return new Vector2(g.transform.position.x, g.transform.position.y);
		}

		/** Returns the center X of the game object */
		public static float GetCenterX(this GameObject g) {
			SpriteRenderer r = g.GetComponent<SpriteRenderer>();
			if (r != null && r.sprite != null) {
				return r.bounds.center.x;
			}
			return g.transform.position.x;
		}

		/** Returns the center Y of the game object */
		public static float GetCenterY(this GameObject g) {
			SpriteRenderer r = g.GetComponent<SpriteRenderer>();
			if (r != null && r.sprite != null) {
				return r.bounds.center.y;
			}
			return g.transform.position.y;
		}

		/** Returns the end left texture size of the game object */
		public static float GetLeft(this GameObject g) {
			SpriteRenderer r = g.GetComponent<SpriteRenderer>();
			if (r != null && r.sprite != null) {
				return r.bounds.min.x;
			}
			return g.transform.position.x;
		}

		/** Returns the end right texture size of the game object */
		public static float GetRight(this GameObject g) {
			SpriteRenderer r = g.GetComponent<SpriteRenderer>();
			if (r != null && r.sprite != null) {
				return r.bounds.max.x;
			}
			return g.transform.position.x;
		}

		/** Returns the end bottom texture size of the game object */
		public static float GetBottom(this GameObject g) {
			SpriteRenderer r = g.GetComponent<SpriteRenderer>();
			if (r != null && r.sprite != null) {
				return r.bounds.min.y;
			}
			return g.transform.position.y;
		}

		/** Returns the end top texture size of the game object */
		public static float GetTop(this GameObject g) {
			SpriteRenderer r = g.GetComponent<SpriteRenderer>();
			if (r != null && r.sprite != null) {
				return r.bounds.max.y;
			}
			return g.transform.position.y;
		}

		#endregion

		#region GetColor

		/** Returns the Color mix current of the color sprite attached to the game object */
		public static Color GetColor(this GameObject o) {
			SpriteRenderer r = o.GetComponent<SpriteRenderer>();
			if (r != null) {
				return r.color;
			}
			// With no SpriteRenderer this is transparent black (all components zero), not white.
			return default(Color);
		}

		/** Returns the Alpha current of the color sprite attached to the game object */
		public static float GetColorA(this GameObject o) {
			SpriteRenderer r = o.GetComponent<SpriteRenderer>();
			if (r != null) {
				return r.color.a;
			}
			// Zero alpha here means "no renderer" as well as "fully transparent"; callers cannot
			// tell the two apart.
			return 0;
		}

		#endregion

		#region Setters

		/** Sets the entire texture center of a game object */
		public static void SetCenter(this GameObject g,Vector2 center) {
			SetCenter(g,center.x,center.y);
		}

		/** Sets the entire texture center of a game object */
		public static void SetCenter(this GameObject g,float x,float y) {
			SpriteRenderer r = g.GetComponent<SpriteRenderer>();
			if (r != null && r.sprite != null) {
				// The pivot may not sit at the bounds center, so the pivot-to-center offset is
				// subtracted. Example: pivot at x=2, bounds center at x=2.5, target 10 gives pivot
				// x=9.5.
				g.ChangePosXY(x - (r.bounds.center.x - g.transform.position.x),y - (r.bounds.center.y - g.transform.position.y));
			} else {
				g.ChangePosXY(x,y);
			}
		}

		/** Sets the entire texture center X of a game object */
		public static void SetCenterX(this GameObject g,float x) {
			SpriteRenderer r = g.GetComponent<SpriteRenderer>();
			if (r != null && r.sprite != null) {
				g.ChangePosX(x - (r.bounds.center.x - g.transform.position.x));
			} else {
				g.ChangePosX(x);
			}
		}

		/** Sets the entire texture center Y of a game object */
		public static void SetCenterY(this GameObject g,float y) {
			SpriteRenderer r = g.GetComponent<SpriteRenderer>();
			if (r != null && r.sprite != null) {
				g.ChangePosY(y - (r.bounds.center.y - g.transform.position.y));
			} else {
				g.ChangePosY(y);
			}
		}

		/** Sets the entire texture left of a game object */
		public static void SetLeft(this GameObject g,float left) {
			SpriteRenderer r = g.GetComponent<SpriteRenderer>();
			if (r != null && r.sprite != null) {
				// Same offset idea with the left edge: pivot x=0, bounds.min.x=-1, left=3 moves
				// the pivot to 4 so the left edge lands on 3.
				g.ChangePosX(left - (r.bounds.min.x - g.transform.position.x));
			} else {
				g.ChangePosX(left);
			}
		}

		/** Sets the entire texture right of a game object */
		public static void SetRight(this GameObject g,float right) {
			SpriteRenderer r = g.GetComponent<SpriteRenderer>();
			if (r != null && r.sprite != null) {
				// bounds.max is past the pivot for a centered sprite, so the pivot ends up left of
				// the requested right edge.
				g.ChangePosX(right - (r.bounds.max.x - g.transform.position.x));
			} else {
				g.ChangePosX(right);
			}
		}

		/** Sets the entire texture bottom of a game object */
		public static void SetBottom(this GameObject g,float bottom) {
			SpriteRenderer r = g.GetComponent<SpriteRenderer>();
			if (r != null && r.sprite != null) {
				g.ChangePosY(bottom - (r.bounds.min.y - g.transform.position.y));
			} else {
				g.ChangePosY(bottom);
			}
		}

		/** Sets the entire texture top of a game object */
		public static void SetTop(this GameObject g,float top) {
			SpriteRenderer r = g.GetComponent<SpriteRenderer>();
			if (r != null && r.sprite != null) {
				g.ChangePosY(top - (r.bounds.max.y - g.transform.position.y));
			} else {
				g.ChangePosY(top);
			}
		}

		#endregion

		#region World Transformations

		/** Changes the world position of gameobject in x axis by x */
		public static void ChangePosX(this GameObject g,float x,bool add = false) {
			if (add) {
				// Position is rebuilt as a new Vector3 because transform.position returns a copy;
				// z is always kept.
				g.transform.position = new Vector3(g.transform.position.x + x,g.transform.position.y,g.transform.position.z);
			}
			else {
				g.transform.position = new Vector3(x,g.transform.position.y,g.transform.position.z);
			}
		}

		/** Changes the world position of gameobject in y axis by y */
		public static void ChangePosY(this GameObject g,float y,bool add = false) {
			if (add) {
				g.transform.position = new Vector3(g.transform.position.x,g.transform.position.y + y,g.transform.position.z);
			}
			else {
				g.transform.position = new Vector3(g.transform.position.x,y,g.transform.position.z);
			}
		}

		/** Changes the world position of gameobject by vector pos */
		public static void ChangePosXY(this GameObject g,Vector2 pos,bool add = false) {
			ChangePosXY(g,pos.x,pos.y,add);
		}

		/** Changes the world position of gameobject in x and y axis by x and y */
		public static void ChangePosXY(this GameObject g,float x,float y,bool add = false) {
			if (add) {
				g.transform.position = new Vector3(g.transform.position.x+x,g.transform.position.y+y,g.transform.position.z);
			}
			else {
				g.transform.position = new Vector3(x,y,g.transform.position.z);
			}
		}

		/** Changes the local rotation in z of gameobject by z */
		public static void ChangeRotZ(this GameObject g,float z,bool add = false) {
			if (add) {
				// Euler angles read back from Unity are normalised, so adding to z can wrap past
				// 360 without harm.
				g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x,g.transform.localEulerAngles.y,g.transform.localEulerAngles.z+z);
			}
			else {
				g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x,g.transform.localEulerAngles.y,z);
			}
		}

		/** Changes the local scale in x of gameobject by x */
		public static void ChangeScaleX(this GameObject g,float x, bool add = false) {
			if (add) {
				g.transform.localScale = new Vector3(g.transform.localScale.x + x,g.transform.localScale.y,g.transform.localScale.z);
			}
			else {
				g.transform.localScale = new Vector3(x,g.transform.localScale.y,g.transform.localScale.z);
			}
		}

		/** Changes the local scale in y of gameobject by y */
		public static void ChangeScaleY(this GameObject g,float y,bool add = false) {
			if (add) {
				g.transform.localScale = new Vector3(g.transform.localScale.x,g.transform.localScale.y+y,g.transform.localScale.z);
			}
			else {
				g.transform.localScale = new Vector3(g.transform.localScale.x,y,g.transform.localScale.z);
			}
		}

		/** Changes the local scale in x and y of gameobject by x and y */
		public static void ChangeScaleXY(this GameObject g,float x,float y,bool add = false) {
			if (add) {
				g.transform.localScale = new Vector3(g.transform.localScale.x+x,g.transform.localScale.y+y,g.transform.localScale.z);
			}
			else {
				g.transform.localScale = new Vector3(x,y,g.transform.localScale.z);
			}
		}
		
		#endregion World Transformations

		#region Color

		/** Changes the Color mix of the color sprite attached to the game object to a given color */
		public static void ChangeColor(this GameObject o,Color color) {
			SpriteRenderer r = o.GetComponent<SpriteRenderer>();
			if (r != null) {
				// Silently does nothing when there is no SpriteRenderer; the same holds for the
				// other color setters.
				r.color = color;
			}
		}

		/** Changes the Color mix of the color sprite attached to the game object to a given rgb */
		public static void ChangeColorRGB(this GameObject o, float r, float g, float b) {
			SpriteRenderer renderer = o.GetComponent<SpriteRenderer>();
			if (renderer != null) {
				// Only RGB changes; the current alpha is kept.
				renderer.color = new Color(r, g, b, renderer.color.a);
			}
		}

		/** Sets or increases the Alpha of the color sprite attached to the game object by a given value */
		public static void ChangeColorA(this GameObject o,float a,bool add = false) {
			SpriteRenderer r = o.GetComponent<SpriteRenderer>();
			if (r != null) {
				if (add) {
					// Alpha is not clamped here, so repeated adds can go above 1 or below 0.
					r.color = new Color(r.color.r,r.color.g,r.color.b,r.color.a+a);
				}
				else {
					r.color = new Color(r.color.r,r.color.g,r.color.b,a);
				}
			}
		}

		#endregion Color

		#region Remove

		/// <summary>
		/// Removes the object, playing an exit transition first when one is set to auto-start. A
		/// transition on the object itself is checked before a UI transition, and at most one runs.
		/// The transition is told to destroy the object when it ends, so it is not destroyed
		/// immediately in that case.
		/// </summary>
		public static void Remove(this GameObject g) {
			BaseTransition transition = g.GetComponent<BaseTransition>();
			if (transition != null && transition.transitionOutAutoStart) {
				transition.transitionOutDestroy = true;
				transition.StartTransitionOut();
				return;
			}
			BaseTransitionUI transitionUI = g.GetComponent<BaseTransitionUI>();
			if (transitionUI != null && transitionUI.transitionOutAutoStart) {
				transitionUI.transitionOutDestroy = true;
				transitionUI.StartTransitionOut();
				return;
			}
			// No auto-starting transition was found, so the object is destroyed at the end of this
			// frame.
			Object.Destroy(g);
		}

		#endregion Remove
	}
}
