using UnityEngine;

namespace Base{
	/// <summary>
	/// Animates a UI panel in or out through its RectTransform and CanvasGroup, advanced frame by
	/// frame from Update. Only one direction runs at a time, because starting one clears the
	/// other's flag.
	/// </summary>
	public class BaseTransitionUI:BaseMonoBehaviour {
		//variables
		//UI transition in
		public bool transitionInAutoStart = false;
		public float transitionInWait = 0;
		public float transitionInTime = 0.5f;
		public TransitionUIInType transitionInType;
		[HideInInspector] public bool onTransitionIn = false;
		//UI transition out
		public bool transitionOutAutoStart = false;
		public float transitionOutWait = 0;
		public float transitionOutTime = 0.5f;
		public bool transitionOutDestroy = false;
		public TransitionUIOutType transitionOutType;
		[HideInInspector] public bool onTransitionOut = false;

		//original
		private float originalAngle = 0;
		private float originalPosX = 0;
		private float originalPosY = 0;
		private float originalScaleX = 1;
		private float originalScaleY = 1;
		private float originalAlpha = 1;

		//#general
		private float startPosX = 0;
		private float endPosX = 0;
		private float moveX = 0;
		private float startPosY = 0;
		private float endPosY = 0;
		private float moveY = 0;
		private float alpha = 0;
		private float scaleX = 0;
		private float scaleY = 0;
		private float angle = 0;
		private float time = 0;
		private RectTransform rectTransform;
		private CanvasGroup canvasGroup;

		void Awake(){
			//get elements
			rectTransform = this.GetComponent<RectTransform>();
			// A CanvasGroup is added when missing, because fading and input blocking both go
			// through it.
			canvasGroup = this.GetComponent<CanvasGroup>();
			if(canvasGroup==null){
				//create canvas group if there is no
				canvasGroup = this.gameObject.AddComponent<CanvasGroup>();
			}
		}

		//start transition with params
		public static BaseTransitionUI StartTransitionIn(GameObject g,TransitionUIInType type,float wait,float time){
			//get or create base component
			BaseTransitionUI b = g.GetComponent<BaseTransitionUI>();
			if(b==null){
				b = g.AddComponent<BaseTransitionUI>();
			}
			// A transition already running keeps its own settings. The new parameters are ignored
			// and the existing component is returned.
			if(b.onTransitionIn==false){
				b.transitionInTime = time;
				b.transitionInType = type;
				b.transitionInWait = wait;
				b.StartTransitionIn();
			}
			return b;
		}

		//start transition with params
		public static BaseTransitionUI StartTransitionOut(GameObject g,TransitionUIOutType type,float wait,float time,bool destroy){
			//get or create base component
			BaseTransitionUI b = g.GetComponent<BaseTransitionUI>();
			if(b==null){
				b = g.AddComponent<BaseTransitionUI>();
			}
			// A transition out already running keeps its own settings, including the destroy
			// choice.
			if(b.onTransitionOut==false){
				b.transitionOutTime = time;
				b.transitionOutType = type;
				b.transitionOutWait = wait;
				b.transitionOutDestroy = destroy;
				b.StartTransitionOut();
			}
			return b;
		}

		void Start(){
			//start transitions & set initials positions
			if(transitionInAutoStart){
				StartTransitionIn();
			}
		}

		void Update(){
			//update movement of transition
			if(onTransitionOut){
				UpdateTransitionOut();
				return;
			}
			if(onTransitionIn){
				UpdateTransitionIn();
				return;
			}
		}

		//transition in start
		public void StartTransitionIn(){
			//start sliding in if is not already
			if(onTransitionIn==false){
				//active
				this.gameObject.SetActive(true);
				//non interactable
				canvasGroup.interactable = false;
				//an interrupted transition out puts the layout back first, so it is saved as original
				if(onTransitionOut){
					RestoreOriginal();
				}

				//current status
				onTransitionIn = true;
				onTransitionOut = false;

				//setup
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
				// The wait is part of the countdown. With wait 0.3 and time 0.5, the counter
				// starts at 0.8 and nothing moves until it drops to 0.5.
				time = transitionInTime + transitionInWait;

				//save current values in original ones
				SaveOriginal();
				//if original alpha=0 then set alpha to 1 in transition
				if(GetColorA()<=0){
					// When GetColorA reports zero or less, the fade targets full opacity, so a
					// panel saved as invisible still appears.
					originalAlpha = 1;
				}
				// Alpha rises from 0 at the target value per second of transition. A target of 1
				// over 0.5 s gives 2 per second.
				alpha = originalAlpha/transitionInTime;

				//init elements
				canvasGroup.alpha = 0;

				//modify values by type
				switch(transitionInType)
				{
					// The originals were saved before this switch moves the panel, so they hold
					// the resting layout. For left, the panel starts one screen width to its right
					// and slides back. End x 400 and width 1920 give start 2320 and moveX -3840
					// per second over 0.5 s.
					case TransitionUIInType.left:{
						endPosX = rectTransform.position.x;
						rectTransform.position = new Vector3(endPosX + Camera.main.pixelWidth,rectTransform.position.y,rectTransform.position.z);
						startPosX = rectTransform.position.x;
						break;
					}
					case TransitionUIInType.right:{
						endPosX = rectTransform.position.x;
						rectTransform.position = new Vector3(endPosX - Camera.main.pixelWidth,rectTransform.position.y,rectTransform.position.z);
						startPosX = rectTransform.position.x;
						break;
					}
					// For up, the panel starts one screen height below and rises. Down is the
					// mirror of this.
					case TransitionUIInType.up:{
						endPosY = rectTransform.position.y;
						rectTransform.position = new Vector3(rectTransform.position.x,endPosY - Camera.main.pixelHeight,rectTransform.position.z);
						startPosY = rectTransform.position.y;
						break;
					}
					case TransitionUIInType.down:{
						endPosY = rectTransform.position.y;
						rectTransform.position = new Vector3(rectTransform.position.x,endPosY + Camera.main.pixelHeight,rectTransform.position.z);
						startPosY = rectTransform.position.y;
						break;
					}
					// Grow starts from zero scale and adds the saved scale divided by the time
					// each second, so it reaches the saved scale at the end.
					case TransitionUIInType.grow:{
						scaleX = rectTransform.localScale.x / transitionInTime;
						scaleY = rectTransform.localScale.y / transitionInTime;
						rectTransform.localScale = new Vector3(0,0,rectTransform.localScale.z);
						break;
					}
					// Rotate starts a full turn behind and winds forward 360 degrees over the
					// transition.
					case TransitionUIInType.rotate:{
						angle = 360/transitionInTime;
						rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x,rectTransform.localEulerAngles.y,rectTransform.localEulerAngles.z-360);
						break;
					}
				}
				//calculate move distance given time
				moveX = (endPosX-startPosX) / transitionInTime;
				moveY = (endPosY-startPosY) / transitionInTime;
			}
		}

		//handle transition movement
		void UpdateTransitionIn(){
			time-=Time.deltaTime;
			// Per-frame steps never sum exactly to the distance. Restoring the saved values lands
			// the panel exactly on its resting layout.
			if(time<=0){
				//end sliding
				canvasGroup.interactable = true;

				//restore original values
				RestoreOriginal();
				onTransitionIn = false;
			}else{
				//do only during transition time
				if(time<=transitionInTime){
					canvasGroup.alpha += alpha * Time.deltaTime;
					rectTransform.localScale = new Vector3(rectTransform.localScale.x + scaleX * Time.deltaTime,rectTransform.localScale.y + scaleY * Time.deltaTime,rectTransform.localScale.z);
					rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x,rectTransform.localEulerAngles.y,rectTransform.localEulerAngles.z + angle * Time.deltaTime);
					rectTransform.position = new Vector3(rectTransform.position.x + moveX * Time.deltaTime,rectTransform.position.y + moveY * Time.deltaTime,rectTransform.position.z);
				}
			}
		}

		//transition out start
		public void StartTransitionOut(){
			//start sliding out if is not already started and only if gameobject is active
			if(onTransitionOut==false && this.gameObject.activeInHierarchy==true){
				//non interactable
				canvasGroup.interactable = false;

				//current status
				onTransitionOut = true;
				onTransitionIn = false;

				//setup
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

				//save current values in original ones
				SaveOriginal();

				//calculate alpha needed for transition out
				alpha = -canvasGroup.alpha/transitionOutTime;

				//modify values by type
				switch(transitionOutType)
				{
					// Out slides away from the current position by one screen width or height in
					// the named direction.
					case TransitionUIOutType.left:{
						startPosX = rectTransform.position.x;
						endPosX = startPosX - Camera.main.pixelWidth;
						break;
					}
					case TransitionUIOutType.right:{
						startPosX = rectTransform.position.x;
						endPosX = startPosX + Camera.main.pixelWidth;
						break;
					}
					case TransitionUIOutType.up:{
						startPosY = rectTransform.position.y;
						endPosY = startPosY + Camera.main.pixelHeight;
						break;
					}
					case TransitionUIOutType.down:{
						startPosY = rectTransform.position.y;
						endPosY = startPosY - Camera.main.pixelHeight;
						break;
					}
					// Shrink and rotate mirror grow and rotate in: the scale goes to 0 and the
					// panel turns -360 degrees.
					case TransitionUIOutType.shrink:{
						scaleX = -rectTransform.localScale.x / transitionOutTime;
						scaleY = -rectTransform.localScale.y / transitionOutTime;
						break;
					}
					case TransitionUIOutType.rotate:{
						angle = -360/transitionOutTime;
						break;
					}
				}
				//calculate move distance given time
				moveX = (endPosX-startPosX) / transitionOutTime;
				moveY = (endPosY-startPosY) / transitionOutTime;
			}
		}

		//handle transition movement
		void UpdateTransitionOut(){
			time-=Time.deltaTime;
			// Deactivating stops Update, so the flag is cleared here to let a later transition out
			// start. The hidden panel gets its layout back, so a later transition in ends there.
			if(time<=0){
				//end sliding out
				//deactivate 
				this.gameObject.SetActive(false);
				RestoreOriginal();

				//non interactable
				canvasGroup.interactable = false;

				onTransitionOut = false;

				//destroy gameobject
				if(transitionOutDestroy==true){
					Destroy(this.gameObject);
				}
			}else{
				//do only during transition time
				if(time<=transitionOutTime){
					canvasGroup.alpha += alpha * Time.deltaTime;
					rectTransform.localScale = new Vector3(rectTransform.localScale.x + scaleX * Time.deltaTime,rectTransform.localScale.y + scaleY * Time.deltaTime,rectTransform.localScale.z);
					rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x,rectTransform.localEulerAngles.y,rectTransform.localEulerAngles.z + angle * Time.deltaTime);
					rectTransform.position = new Vector3(rectTransform.position.x + moveX * Time.deltaTime,rectTransform.position.y + moveY * Time.deltaTime,rectTransform.position.z);
				}
			}
		}

		//save original values
		private void SaveOriginal(){
			originalAngle = rectTransform.localEulerAngles.z;
			originalPosX = rectTransform.position.x;
			originalPosY = rectTransform.position.y;
			originalScaleX = rectTransform.localScale.x;
			originalScaleY = rectTransform.localScale.y;
			originalAlpha = canvasGroup.alpha;
		}

		//restore original values
		private void RestoreOriginal(){
			canvasGroup.alpha = originalAlpha;
			rectTransform.localScale = new Vector3(originalScaleX,originalScaleY,rectTransform.localScale.z);
			rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x,rectTransform.localEulerAngles.y,originalAngle);
			rectTransform.position = new Vector3(originalPosX,originalPosY,rectTransform.position.z);
		}

		//enums
		//UI transition in & out
		public enum TransitionUIInType{
			fade,
			left,
			right,
			down,
			up,
			grow,
			rotate,
		}
		//UI transition in & out
		public enum TransitionUIOutType{
			fade,
			left,
			right,
			down,
			up,
			shrink,
			rotate,
		}
	}
}
