/*
 * Runs one timed effect at a time on its object (fade in or out, flash, pulse, spin or shake) by
 * changing alpha, scale, rotation or position each frame. StartEffect stops any running effect,
 * saves the current resting values and sets the counters. Update then advances the effect, and
 * when it finishes it calls Stop to restore the saved values before invoking the optional end
 * callback. A count of 0 repeats the effect forever.
 */
using UnityEngine;

namespace Base {
	public class BaseSimpleEffects : BaseMonoBehaviour {
		public enum EffectType {
			fadeout, fadein, flash, pulse, spin, shake
		}
		
		/// <summary>
		/// When autoStart is set, Start runs autoStartEffect with these count and time values.
		/// </summary>
		public bool autoStart;
		public EffectType autoStartEffect;
		public int autoStartCount = 1;
		public float autoStartTime = 1f;
		
		/** Save Originals */
		private float originalAngle, originalScaleX = 1f, originalScaleY = 1f;
		private float originalPosX, originalPosY;
		private float originalAlpha = 1f;
		
		/** On effect */
		private int count;
		private bool infinite;
		private bool first;
		private float remainingTime;
		private float time;
		BaseQuick.SimpleDelegate endFunc;
		private bool onEffect;
		
		/** Effect Type */
		private EffectType effectType;
		
		void Start() {
			if (autoStart) {
				StartEffect(autoStartEffect,autoStartCount,autoStartTime);
			}
		}
		
		/** Starts an effect to a given game object and create it if it is not created */
		public static BaseSimpleEffects StartEffect(GameObject g,EffectType type,int count,float time,BaseQuick.SimpleDelegate endFunction = null) {
			// Reuses an existing component, so a new effect replaces the running one instead of
			// stacking.
			BaseSimpleEffects e = g.GetComponent<BaseSimpleEffects>();
			if (e == null) {
				e = g.AddComponent<BaseSimpleEffects>();
			}
			e.StartEffect(type,count,time,endFunction);
			return e;
		}
		
		/** Starts an effect on this game object */
		public void StartEffect(EffectType type,int count,float time,BaseQuick.SimpleDelegate endFunction = null) {
			// Stop comes before SaveOriginal so the saved values are the restored resting state
			// and not values from halfway through an effect.
			Stop();
			
			SaveOriginal();
			
			effectType = type;
			this.count = count;
			this.time = time;
			infinite = count == 0;
			first = true;
			endFunc = endFunction;
			
			switch (effectType) {
			case EffectType.fadein:
				remainingTime = time;
				// A fade-in from alpha 0 would otherwise fade toward 0, so the target becomes 1;
				// alpha is then zeroed to start.
				if (GetColorA() <= 0) {
					originalAlpha = 1f;
				}
				ChangeColorA(0);
				break;
			case EffectType.fadeout:
				remainingTime = time;
				break;
			case EffectType.flash:
				// Flash and pulse split each cycle into two halves of time/2: the first half goes
				// out and the second comes back.
				remainingTime = time/2;
				break;
			case EffectType.pulse:
				remainingTime = time/2;
				break;
			case EffectType.shake:
				remainingTime = time;
				break;
			case EffectType.spin:
				remainingTime = time;
				break;
			}
		}
		
		private void Update() {
			if (onEffect) {
				remainingTime -= Time.deltaTime;
				switch (effectType) {
				case EffectType.fadein:
					if (remainingTime > 0) {
						// With originalAlpha 1 and time 2, alpha rises by 0.5 per second; the
						// final Stop then snaps it to the exact target.
						ChangeColorA(GetColorA() + Time.deltaTime * (originalAlpha/time));
					}
					else {
						Stop();
						if (endFunc != null) endFunc();
					}
					break;
				case EffectType.fadeout:
					if (remainingTime > 0) {
						ChangeColorA(GetColorA() - Time.deltaTime * (originalAlpha/time));
					}
					else {
						// Zeroing the saved alpha makes Stop leave the object invisible instead of
						// restoring its starting alpha.
						originalAlpha = 0f;
						Stop();
						if (endFunc != null) endFunc();
					}
					break;
				case EffectType.flash:
					if (remainingTime <= 0) {
						// Each flash cycle dims to half alpha and then returns, and count drops
						// only after the return; count 2 with time 1 gives two cycles over 2
						// seconds.
						if (first)
							ChangeColorA(originalAlpha / 2);
						else {
							ChangeColorA(originalAlpha);
							--count;
						}

						if (count > 0 || infinite) {
							first = !first;
							remainingTime = time/2;
						}
						else {
							Stop();
							if (endFunc != null) endFunc();
						}
					}
					else {
						float value = Time.deltaTime * (originalAlpha/2/(time/2));
						ChangeColorA(GetColorA() + (first?-value:value));
					}
					break;
				case EffectType.pulse:
					if (remainingTime <= 0) {
						if (first)
							ChangeScaleXY(originalScaleX * 9 / 8, originalScaleY * 9 / 8);
						else {
							ChangeScaleXY(originalScaleX,originalScaleY);
							--count;
						}

						if (count > 0 || infinite) {
							first = !first;
							remainingTime = time/2;
						}
						else {
							Stop();
							if (endFunc != null) endFunc();
						}
					}
					else {
						float x = Time.deltaTime * (originalScaleX/8/(time/2));
						float y = Time.deltaTime * (originalScaleY/8/(time/2));
						ChangeScaleXY(transform.localScale.x + (first?x:-x),transform.localScale.y + (first?y:-y));
					}
					break;
				case EffectType.shake:
					// Shake ignores count: it jitters up to 0.01 around the saved position for
					// time seconds, or forever when infinite.
					if (remainingTime > 0 || infinite) {
						ChangePosXY(originalPosX + (Random.value * 0.02f - 0.01f),originalPosY + (Random.value * 0.02f - 0.01f));
					}
					else {
						Stop();
						if (endFunc != null) endFunc();
					}
					break;
				case EffectType.spin:
					if (remainingTime <= 0) {
						// A spin turns 360 degrees per time period and snaps to the saved angle at
						// the end of each turn.
						ChangeRotZ(originalAngle);
						--count;

						if (count > 0  || infinite) {
							remainingTime = time;
						}
						else {
							Stop();
							if (endFunc != null) endFunc();
						}
					}
					else {
						ChangeRotZ(transform.localEulerAngles.z + Time.deltaTime * 360 / time);
					}
					break;
				}
			}
		}
		
		private void SaveOriginal() {
			originalAngle = transform.localEulerAngles.z;
			originalPosX = transform.position.x;
			originalPosY = transform.position.y;
			originalScaleX = transform.localScale.x;
			originalScaleY = transform.localScale.y;
			originalAlpha = GetColorA();
			onEffect = true;
		}
		
		private void RestoreOriginal() {
			// Rotation x and y are reset to 0; only the z angle is saved.
			transform.localEulerAngles = new Vector3(0,0,originalAngle);
			ChangePosXY(originalPosX,originalPosY);
			ChangeScaleXY(originalScaleX,originalScaleY);
			ChangeColorA(originalAlpha);
		}

		/** Stops the effect */
		public void Stop() {
			if (onEffect) {
				RestoreOriginal();
				onEffect = false;
				// The effect no longer updates, so stopping it by hand never calls the end callback.
			}
		}
	}
}
