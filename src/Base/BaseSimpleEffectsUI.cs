/*
 * Runs one fade, flash, pulse, spin or shake at a time on a UI element, using its RectTransform
 * and a CanvasGroup. StartEffect stops any running effect, snapshots rotation, position, scale and
 * alpha, and arms Update, which advances the effect by Time.deltaTime each frame. When an effect
 * ends on its own, Stop restores the snapshot before the end callback runs.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Base{
	public class BaseSimpleEffectsUI : BaseMonoBehaviour{	
		public enum EffectUIType{
			fadeout,
			fadein,
			flash,
			pulse,
			spin,
			shake,
		}
		
		public bool autoStart; 
		public EffectUIType autoStartEffect;
		/// <summary>
		/// A count of 0 makes the effect repeat until Stop is called.
		/// </summary>
		public int autoStartCount = 1;
		public float autoStartTime = 1;
		float originalAngle;
		float originalPosX;
		float originalPosY;
		float originalScaleX = 1;
		float originalScaleY = 1;
		float originalAlpha = 1;
		int count;
		bool infinite;		
		bool first;
		float remainingTime;
		float time;
		BaseQuick.SimpleDelegate endFunc;
		bool onEffect;		
		EffectUIType effectType;
		RectTransform rectTransform;
		CanvasGroup canvasGroup;
		void Awake(){						
			rectTransform = GetComponent<RectTransform>();
			canvasGroup = GetComponent<CanvasGroup>();
			// Alpha effects write canvasGroup.alpha, so a CanvasGroup is added when the object has
			// none.
			if(canvasGroup == null)canvasGroup = gameObject.AddComponent<CanvasGroup>();
		}
		void Start(){
			if(autoStart){		
				StartEffect(autoStartEffect,autoStartCount,autoStartTime);
			}
		}
		public static BaseSimpleEffectsUI StartEffect(GameObject g, EffectUIType type, int count, float time, BaseQuick.SimpleDelegate endFunction = null){
			BaseSimpleEffectsUI o = g.GetComponent<BaseSimpleEffectsUI>();
			if(o == null){
				o = g.AddComponent<BaseSimpleEffectsUI>();
			}
			o.StartEffect(type, count, time ,endFunction);
			return o;
		}
		public void StartEffect(EffectUIType type, int count, float time, BaseQuick.SimpleDelegate endFunction = null){			
			// Stop comes first so the previous effect's snapshot is restored before SaveOriginal
			// takes a new one; otherwise a half-finished pulse or fade would become the new
			// baseline.
			Stop();			
			SaveOriginal();
			effectType  = type;
			this.count = count;
			this.time = time;
			infinite = count == 0;
			first = true;
			endFunc = endFunction;				
			switch(effectType){						
				case EffectUIType.fadein:				
					remainingTime = time;					
					// A fade-in on an invisible element would otherwise aim for alpha 0, so the
					// target becomes fully opaque; the element then starts from 0 either way.
					if(canvasGroup.alpha <= 0){						
						originalAlpha = 1;					
					}
					canvasGroup.alpha = 0;
					break;
				case EffectUIType.fadeout:
					remainingTime = time;
					break;				
				case EffectUIType.flash:
					// Flash and pulse run in two halves of time/2, away from the baseline and
					// back, so one repeat lasts time seconds.
					remainingTime = time/2.0f;
					break;
				case EffectUIType.pulse:
					remainingTime = time/2.0f;
					break;
				case EffectUIType.shake:
					remainingTime = time;
					break;
				case EffectUIType.spin:
					remainingTime = time;
					break;
			}
			
		}
		// Update is called once per frame
		void Update () {					
			if(onEffect){
				remainingTime -= Time.deltaTime;
				switch(effectType){						
					case EffectUIType.fadein:						
						if(remainingTime > 0){												
							// With alpha 1 and time 2 this gains 0.5 a second; Stop's restore sets
							// the exact final value. With time 0 the first frame ends the fade
							// before any division.
							canvasGroup.alpha += (Time.deltaTime * (originalAlpha/time));
						}else{							
							Stop();			
							if(endFunc!= null){
								endFunc();
							}				
						}
						break;
					case EffectUIType.fadeout:
						if(remainingTime > 0){							
							canvasGroup.alpha -= Time.deltaTime * (originalAlpha/time);
						}else{
							// Zeroing the snapshot makes Stop's restore leave the element
							// transparent; position, scale and angle are still restored.
							originalAlpha = 0;							
							Stop();			
							if(endFunc!= null){
								endFunc();
							}							
						}
						break;				
					case EffectUIType.flash:						
						// Each half boundary snaps alpha to originalAlpha/2 after dimming or
						// originalAlpha after brightening, and only a full dim-and-brighten cycle
						// uses up a count. With count 0 the count goes negative but infinite keeps
						// it running.
						if(remainingTime <= 0){
							if(first){								
								canvasGroup.alpha = originalAlpha/2;
							}else{
								canvasGroup.alpha = originalAlpha;
								count--;
							}
							if(count > 0 || infinite){
								first =! first;
								remainingTime = time/2f;
							}else{							
								Stop();	
								if(endFunc!= null){
									endFunc();
								}
							}
						}else{
							// Halves the alpha over half the time: alpha 1 and time 1 give 0.5/0.5
							// = 1 per second.
							float d = Time.deltaTime * ((originalAlpha/2f)/(time/2f));
							canvasGroup.alpha += first?-d:d;
						}
						break;
					case EffectUIType.pulse:
						if(remainingTime <= 0){
							if(first){
								rectTransform.localScale = new Vector3(originalScaleX*9/8f, originalScaleY*9/8f, rectTransform.localScale.z);
							}else{
								rectTransform.localScale = new Vector3(originalScaleX, originalScaleY, rectTransform.localScale.z);
								count--;
							}
							if(count > 0 || infinite){
								first =! first;
								remainingTime = time/2f;
							}else{							
								Stop();	
								if(endFunc!= null){
									endFunc();
								}
							}
						}else{
							// Grows toward 9/8 of the snapshot scale: with scale 1 and time 1,
							// 0.125/0.5 = 0.25 per second, so 0.125 over the half.
							float dx = Time.deltaTime * ((originalScaleX/8f)/(time/2f));
							float dy = Time.deltaTime * ((originalScaleY/8f)/(time/2f));							
							rectTransform.localScale = new Vector3(rectTransform.localScale.x+(first?dx:-dx), rectTransform.localScale.y+(first?dy:-dy), rectTransform.localScale.z);
						}
						break;
					case EffectUIType.shake:
						// Shake ignores count except for 0: it lasts time seconds once, or
						// forever, jumping each frame to a random offset of up to one unit on x
						// and y around the snapshot world position.
						if(remainingTime > 0 || infinite){							
							rectTransform.position = new Vector3(originalPosX+(Random.value*2-1), originalPosY+(Random.value*2-1), rectTransform.position.z);
						}else{
							Stop();	
							if(endFunc!= null){
								endFunc();
							}
						}						
						break;
					case EffectUIType.spin:						
						// Each full turn snaps back to the snapshot angle before counting, so
						// frame-step drift does not build up across turns.
						if(remainingTime <= 0){														
							rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, originalAngle);
							count--;
							if(count > 0 || infinite){								
								remainingTime = time;
							}else{							
								Stop();	
								if(endFunc!= null){
									endFunc();
								}
							}
						}else{
							// 360/time degrees per second: with time 2, 180 degrees a second.
							rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, transform.localEulerAngles.z + Time.deltaTime * (360/time));
						}
						break;
				}				
			}
		}
		void SaveOriginal(){			
			originalAngle = rectTransform.localEulerAngles.z;
			originalPosX = rectTransform.position.x;
			originalPosY = rectTransform.position.y;
			originalScaleX = rectTransform.localScale.x;
			originalScaleY = rectTransform.localScale.y;
			originalAlpha = canvasGroup.alpha;			
			// Setting onEffect here arms Update and tells Stop there is a snapshot to restore.
			onEffect = true;
		}
		void RestoreOriginal(){
			canvasGroup.alpha = originalAlpha;
			rectTransform.localScale = new Vector3(originalScaleX, originalScaleY, rectTransform.localScale.z);
			rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, originalAngle);
			rectTransform.position = new Vector3(originalPosX, originalPosY, rectTransform.position.z);
		}
		/// <summary>
		/// Safe to call when idle. The effect no longer updates, so stopping by hand never calls
		/// the end callback.
		/// </summary>
		public void Stop(){			
			if(onEffect){
				RestoreOriginal();
				onEffect = false;
			}
		}
	}
}
