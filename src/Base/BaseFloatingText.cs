/*
 * Floating text that copies its text, size and colour into a TextMesh on Start. While no
 * BaseTransition is running it counts time, starts a single BaseTravel move after waitStartTime,
 * and removes the object once travel and waitEndTime have both passed.
 */
using UnityEngine;

namespace Base {
	public class BaseFloatingText : BaseMonoBehaviour {
		public string text = string.Empty;
		public int fontSize = 10;
		public Color color = Color.white;
		
		public float speedX;
		public float speedY = 3f;
		
		public float waitStartTime;
		public float waitEndTime = 0.5f;
		public float travelTime = 2f;
		
		private bool traveling;
		private float currentTime;
		private BaseTransition transition;
		
		private void Start() {
			transition = GetComponent<BaseTransition>();
			TextMesh t = GetComponent<TextMesh>();
			t.text = text;
			t.fontSize = fontSize;
			t.color = color;
		}
		
		private void Update() {
			if (!transition.onTransitionIn && !transition.onTransitionOut) {
				currentTime += Time.deltaTime;
				// The traveling flag means the move starts only once; with the defaults (0, 2,
				// 0.5) it starts on the first counted frame and removal follows after 2.5 seconds.
				if (currentTime >= waitStartTime && currentTime <= waitStartTime + travelTime && !traveling) {
					traveling = true;
					// The speed vector is split into direction and length, so (0, 3) travels
					// straight up at speed 3.
					BaseTravel.WithSpeedInTime(gameObject,new Vector2(speedX, speedY).normalized,new Vector2(speedX, speedY).magnitude,travelTime);
				} 
				else if (currentTime > waitStartTime + travelTime + waitEndTime) {
					gameObject.Remove();
				}
			}
		}
	}
}
