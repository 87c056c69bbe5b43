/*
 * Abstract base for the project's components. Each helper forwards to the same-named extension
 * method on the component's own gameObject, so subclasses can call them without going through
 * gameObject. deltaTime reads BaseQuick.deltatime.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base {
    public abstract class BaseMonoBehaviour : MonoBehaviour {
        /// <summary>
        /// The setter is empty, so assigning deltaTime has no effect and reads always come from
        /// BaseQuick.deltatime.
        /// </summary>
        protected float deltaTime { get { return BaseQuick.deltatime; } set { } }
		
		/// <summary>
		/// Each wrapper passes its arguments, including the add flag, unchanged to the extension
		/// method.
		/// </summary>
		public Vector2 GetSize () { return gameObject.GetSize(); }
		public Vector2 GetCenter () { return gameObject.GetCenter(); }
		public float GetCenterX () { return gameObject.GetCenterX(); }
		public float GetCenterY () { return gameObject.GetCenterY(); }
		public float GetLeft () { return gameObject.GetLeft(); }
		public float GetRight () { return gameObject.GetRight(); }
		public float GetBottom () { return gameObject.GetBottom(); }
		public float GetTop () { return gameObject.GetTop(); }
		public void SetCenter (Vector2 center) { gameObject.SetCenter(center); }
		public void SetCenter (float x, float y) { gameObject.SetCenter(x, y); }
		public void SetCenterX (float x) { gameObject.SetCenterX(x); }
		public void SetCenterY (float y) { gameObject.SetCenterY(y); }
		public void SetLeft (float left) { gameObject.SetLeft(left); }
		public void SetRight (float right) { gameObject.SetRight(right); }
		public void SetBottom (float bottom) { gameObject.SetBottom(bottom); }
		public void SetTop (float top) { gameObject.SetTop(top); }
		public void Remove () { gameObject.Remove(); }
		public void ChangePosX (float x, bool add = false) { gameObject.ChangePosX(x, add); }
		public void ChangePosY (float y, bool add = false) { gameObject.ChangePosY(y, add); }
		public void ChangePosXY (Vector2 pos, bool add = false) { gameObject.ChangePosXY(pos, add); }
		public void ChangePosXY (float x, float y, bool add = false) { gameObject.ChangePosXY(x, y, add); }
		public void ChangeRotZ (float z, bool add = false) { gameObject.ChangeRotZ(z, add); }
		public void ChangeScaleX (float x, bool add = false) { gameObject.ChangeScaleX(x, add); }
		public void ChangeScaleY (float y, bool add = false) { gameObject.ChangeScaleY(y, add); }
		public void ChangeScaleXY (float x, float y, bool add = false) { gameObject.ChangeScaleXY(x, y, add); }
		public void ChangeColor (Color color) { gameObject.ChangeColor(color); }
		public void ChangeColorRGB (float r, float g, float b) { gameObject.ChangeColorRGB(r, g, b); }
		public void ChangeColorA (float a, bool add = false) { gameObject.ChangeColorA(a, add); }
		public Color GetColor () { return gameObject.GetColor(); }
		public float GetColorA () { return gameObject.GetColorA(); }
    }
}
