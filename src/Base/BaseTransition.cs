/*
 * Plays an entrance or exit on a transform after an optional wait: a fade plus a slide of one
 * camera width, a scale, or a full turn. Each start method snapshots the object and precomputes
 * per-second rates for alpha, scale, angle and position, which Update applies once the wait has
 * passed. Starting the exit cancels a running entrance, and Update checks the exit first. An
 * entrance ends by restoring the snapshot; an exit leaves the object where it ended or destroys
 * it.
 */
using UnityEngine;
namespace Base{
	public class BaseTransition : BaseMonoBehaviour{
		public enum TransitionInType{
			fade,
			left,
			right,
			down,
			up,
			grow,
			rotate,
		}
		public bool transitionInAutoStart;
		public float transitionInTime = 0.5f;
		public float transitionInWait;
		public TransitionInType transitionInType;
		[HideInInspector]
		public bool onTransitionIn;		
		
		public enum TransitionOutType{
			fade,
			left,
			right,
			down,
			up,
			shrink,
			rotate,
		}
		public bool transitionOutAutoStart;
		public float transitionOutTime = 0.5f;
		public float transitionOutWait;
		public bool transitionOutDestroy;
		public TransitionOutType transitionOutType;	
		[HideInInspector]
		public bool onTransitionOut;
		
		float originalAngle;
		float originalPosX;
		float originalPosY;
		float originalScaleX = 1;
		float originalScaleY = 1;
		float originalAlpha = 1;
		float startPosX;
		float endPosX;
		float moveX;
		float startPosY;
		float endPosY;
		float moveY;
		float alpha;
		float scaleX;
		float scaleY;
		float angle;
		float time;		

		/// <summary>
		/// Reuses or adds the component; the wait and time given here replace the inspector
		/// settings.
		/// </summary>
		public static BaseTransition StartTransitionIn(GameObject g, TransitionInType type, float wait, float time){
			BaseTransition o = g.GetComponent<BaseTransition>();
			if(o == null){
				o = g.AddComponent<BaseTransition>();
			}
			// A running transition keeps its own settings; otherwise each helper starts its own.
			if(!o.onTransitionIn){	
				o.transitionInTime = time;
				o.transitionInType = type;		
				o.transitionInWait = wait;
				o.StartTransitionIn();
			}			
			return o;
		}
		public static BaseTransition StartTransitionOut(GameObject g, TransitionOutType type, float wait, float time, bool destroy){
			BaseTransition o = g.GetComponent<BaseTransition>();
			if(o == null){
				o = g.AddComponent<BaseTransition>();
			}
			if(!o.onTransitionOut){	
				o.transitionOutTime = time;
				o.transitionOutType = type;		
				o.transitionOutWait = wait;
				o.transitionOutDestroy = destroy;
				o.StartTransitionOut();
			}			
			return o;
		}
		void Start(){
			if(transitionInAutoStart){
				StartTransitionIn();
			}
		}
		void Update(){
			if(onTransitionOut){
				UpdateTransitionOut();
			}else if(onTransitionIn){
				UpdateTransitionIn();
			}			
		}
		public void StartTransitionIn(){
			if(!onTransitionIn){
				onTransitionIn = true;				
				// All rates are cleared so that only the chosen motion, plus the fade, is applied.
				startPosX = 0;
				endPosX = 0;
				moveX = 0;
				startPosY = 0;
				endPosY = 0;
				moveY = 0;
				alpha = 0;
				scaleX = 0;
				scaleY = 0;
				angle = 0;				
				// The countdown covers wait plus duration; UpdateTransitionIn changes nothing
				// until it falls to transitionInTime, so during the wait the object sits at its
				// hidden start state.
				time = transitionInTime + transitionInWait;				
				// The snapshot is taken before any offset, so it holds the resting state the
				// entrance ends on.
				SaveOriginal();
				if(GetColorA() <= 0){
					originalAlpha = 1;					
				}
				// With alpha 1 and time 0.5 the alpha rises 2 a second from 0.
				alpha = originalAlpha/transitionInTime;
				ChangeColorA(0,false);							
				switch(transitionInType){
					case TransitionInType.left:	
						endPosX = transform.position.x;
						// The name is the direction of travel: left starts one camera width to the
						// right, right starts to the left, up starts below and down starts above.
						ChangePosX(endPosX + BaseQuick.GetCameraWorldSize().x,false);	
						startPosX = transform.position.x;											
						break;
					case TransitionInType.right:
						endPosX = transform.position.x;
						ChangePosX(endPosX - BaseQuick.GetCameraWorldSize().x,false);
						startPosX = transform.position.x;
						break;
					case TransitionInType.up:
						endPosY = transform.position.y;
						ChangePosY(endPosY - BaseQuick.GetCameraWorldSize().y,false);
						startPosY = transform.position.y;
						break;
					case TransitionInType.down:
						endPosY = transform.position.y;
						ChangePosY(endPosY + BaseQuick.GetCameraWorldSize().y,false);
						startPosY = transform.position.y;
						break;
					case TransitionInType.grow:
						// Grow starts at scale 0 and gains the snapshot scale over the duration.
						scaleX = transform.localScale.x / transitionInTime;
						scaleY = transform.localScale.y / transitionInTime;
						ChangeScaleXY(0,0,false);
						break;
					case TransitionInType.rotate:
						angle = 360/transitionInTime;
						// Starts a full turn back, so 360/time degrees a second bring it round to
						// the snapshot angle.
						ChangeRotZ(transform.localEulerAngles.z - 360,false);						
						break;
				}
				// Types that do not move keep start and end at 0, so these rates stay 0.
				moveX = (endPosX - startPosX)/transitionInTime;
				moveY = (endPosY - startPosY)/transitionInTime;
			}
		}
		void UpdateTransitionIn(){						
			time -= Time.deltaTime;
			if(time <= 0){
				// Restoring the snapshot lands exactly on the resting state, removing error from
				// the per-frame steps.
				RestoreOriginal();
				onTransitionIn = false;
			}else if(time <= transitionInTime){
				ChangeColorA(GetColorA() + alpha*Time.deltaTime,false);
				ChangeScaleX(transform.localScale.x + scaleX*Time.deltaTime,false);
				ChangeScaleY(transform.localScale.y + scaleY*Time.deltaTime,false);
				ChangeRotZ(transform.localEulerAngles.z + angle*Time.deltaTime,false);
				ChangePosX(transform.position.x + moveX*Time.deltaTime,false);
				ChangePosY(transform.position.y + moveY*Time.deltaTime,false);
			}
		}
		public void StartTransitionOut(){
			if(!onTransitionOut){				
				onTransitionOut = true;
				// The entrance is abandoned without a restore, so the exit starts from whatever
				// partial state it had reached.
				onTransitionIn = false;
				startPosX = 0;
				endPosX = 0;
				moveX = 0;
				startPosY = 0;
				endPosY = 0;
				moveY = 0;
				alpha = 0;
				scaleX = 0;
				scaleY = 0;
				angle = 0;
				time = transitionOutTime + transitionOutWait;				
				SaveOriginal();
				// Negative rate that brings the current alpha to 0: alpha 1 and time 0.5 fall 2 a
				// second.
				alpha = -GetColorA()/transitionOutTime;		
				switch(transitionOutType){					
					case TransitionOutType.left:	
						startPosX = transform.position.x;
						// Exits move one camera width in the named direction from the current
						// position.
						endPosX = startPosX - BaseQuick.GetCameraWorldSize().x;											
						break;
					case TransitionOutType.right:
						startPosX = transform.position.x;
						endPosX = startPosX + BaseQuick.GetCameraWorldSize().x;
						break;
					case TransitionOutType.up:
						startPosY = transform.position.y;
						endPosY = startPosY + BaseQuick.GetCameraWorldSize().y;
						break;
					case TransitionOutType.down:
						startPosY = transform.position.y;
						endPosY = startPosY - BaseQuick.GetCameraWorldSize().y;
						break;
					case TransitionOutType.shrink:						
						// Shrink takes scale to 0, and rotate turns a full circle backwards, over
						// the duration.
						scaleX = -transform.localScale.x / transitionOutTime;
						scaleY = -transform.localScale.y / transitionOutTime;
						break;
					case TransitionOutType.rotate:
						angle = -360/transitionOutTime;
						break;
				}
				moveX = (endPosX - startPosX)/transitionOutTime;
				moveY = (endPosY - startPosY)/transitionOutTime;
			}
		}
		void UpdateTransitionOut(){						
			time -= Time.deltaTime;
			if(time <= 0){
				// No restore here: the object stays faded, moved or shrunk, and is destroyed if
				// transitionOutDestroy is set.
				onTransitionOut = false;
				if(transitionOutDestroy){
					Object.Destroy(gameObject);	
				}				
			}else if(time <= transitionOutTime){
				ChangeColorA(GetColorA() + alpha*Time.deltaTime, false);
				ChangeScaleX(transform.localScale.x + scaleX*Time.deltaTime, false);
				ChangeScaleY(transform.localScale.y + scaleY*Time.deltaTime, false);
				ChangeRotZ(transform.localEulerAngles.z + angle*Time.deltaTime, false);
				ChangePosX(transform.position.x + moveX*Time.deltaTime,false);
				ChangePosY(transform.position.y + moveY*Time.deltaTime,false);
			}
		}
		void SaveOriginal(){
			originalAngle = transform.localEulerAngles.z;
			originalPosX = transform.position.x;
			originalPosY = transform.position.y;
			originalScaleX = transform.localScale.x;
			originalScaleY = transform.localScale.y;
			originalAlpha = GetColorA();	
		}
		void RestoreOriginal(){
			ChangeRotZ(originalAngle,false);
			ChangePosXY(originalPosX,originalPosY,false);
			ChangeScaleXY(originalScaleX,originalScaleY,false);
			ChangeColorA(originalAlpha,false);
		}		
	}
}
