using UnityEngine;

namespace Base{
	/// <summary>
	/// Moves this object in 2D each frame in one of three modes: toward a target object, along a
	/// fixed velocity, or along a fixed velocity with a time limit. When travel ends, the optional
	/// end callback runs once.
	/// </summary>
	public class BaseTravel : BaseMonoBehaviour{
		private bool onTheMove = false;
		private BaseQuick.SimpleDelegate endFunc;
		private float totalTime = 0;
		private float currentTime = 0;
		private float speedX = 0;
		private float speedY = 0;
		//move to target
		private GameObject target;
		private float speed = 0;

		void Update(){
			if(onTheMove){
				currentTime+=Time.deltaTime;
				//if target not null then move to the target
				if(target!=null){
					// With totalTime 0, the object moves at a fixed speed and ends within 1 unit
					// of the target. Otherwise it must arrive when totalTime runs out.
					Vector2 move = new Vector2(target.transform.position.x - this.transform.position.x,target.transform.position.y - this.transform.position.y);
					//if total time is 0 use speed else total time
					if(totalTime==0){
						//change pos
						ChangePosXY(this.transform.position.x + speed*move.normalized.x*Time.deltaTime,
									this.transform.position.y + speed*move.normalized.y*Time.deltaTime
									,false);

						//check if arrived
						if(Vector2.Distance(this.transform.position,target.transform.position) < 1.0f){
							//end travel
							EndTravel();
						}
					}else{
						//speed in distance / time
						float timeLeft = Mathf.Max(totalTime-currentTime,Time.deltaTime);
						// Dividing the remaining offset by the remaining time keeps a moving
						// target on schedule. 10 units left with 0.5 s left gives 20 units per
						// second. The Max with deltaTime avoids a zero or negative divisor and
						// makes the last frame's step cover the whole offset.
						speedX = move.x/timeLeft;
						speedY = move.y/timeLeft;

						//change pos
						ChangePosXY(this.transform.position.x + speedX*Time.deltaTime,
									this.transform.position.y + speedY*Time.deltaTime
									,false);

						//check if time is up then end travel
						if(currentTime>=totalTime){
							//end travel
							EndTravel();
						}
					}
				}else{
					//else move in direction

					//move while move until time is reach if there is a totalTime
					//change pos
					if(totalTime==0 || currentTime<totalTime){
						// totalTime 0 means no limit. The object keeps moving until another travel
						// call replaces the velocity.
						ChangePosXY(this.transform.position.x + speedX*Time.deltaTime,
							        this.transform.position.y + speedY*Time.deltaTime
						            ,false);
					}else{
						EndTravel();
					}
				}
			}
		}

		//if base travel exist them reset else create it, then use the base component to use travel function
		public static BaseTravel ToPositionWithSpeed(GameObject g,Vector2 pos,float speed,BaseQuick.SimpleDelegate endFunction=null){
			//get or create base component
			BaseTravel b = g.GetComponent<BaseTravel>();
			// Reusing an existing component means a new call replaces any travel in progress and
			// its callback.
			if(b==null){
				b = g.AddComponent<BaseTravel>();
			}
			b.ToPositionWithSpeed(pos,speed,endFunction);
			return b;
		}

		//move to position with a speed
		public void ToPositionWithSpeed(Vector2 pos,float speed,BaseQuick.SimpleDelegate endFunction=null){
			onTheMove = true;
			this.target = null;
			//calculate distance between origin and target
			Vector2 dis = new Vector2(pos.x-base.transform.position.x,pos.y-base.transform.position.y);
			//calculate total seconds given distance and speed
			float s = dis.magnitude/speed;
			//init vars
			this.speedX = speed*dis.normalized.x;
			this.speedY = speed*dis.normalized.y;
			// 10 units at speed 5 gives 2 s. Travel ends when that time runs out, and the position
			// is not snapped to pos.
			this.totalTime = s;
			this.currentTime = 0;
			this.endFunc = endFunction;
		}

		//move to position in a time
		public static BaseTravel ToPositionInTime(GameObject g,Vector2 pos,float time,BaseQuick.SimpleDelegate endFunction=null){
			//get or create base component
			BaseTravel b = g.GetComponent<BaseTravel>();
			if(b==null){
				b = g.AddComponent<BaseTravel>();
			}
			b.ToPositionInTime(pos,time,endFunction);
			return b;
		}

		//move to position in a time
		public void ToPositionInTime(Vector2 pos,float time,BaseQuick.SimpleDelegate endFunction=null){
			onTheMove = true;
			this.target = null;
			//calculate distance between origin and target
			Vector2 dis = new Vector2(pos.x-base.transform.position.x,pos.y-base.transform.position.y);
			//calculate speed given distance and time
			float s = dis.magnitude/time;
			//init vars
			this.speedX = s*dis.normalized.x;
			this.speedY = s*dis.normalized.y;
			// 10 units in 2 s gives speed 5.
			this.totalTime = time;
			this.currentTime = 0;
			this.endFunc = endFunction;
		}

		//move to direction by speed with a time limit
		public static BaseTravel WithSpeedInTime(GameObject g,Vector2 dir,float speed,float time,BaseQuick.SimpleDelegate endFunction=null){
			//get or create base component
			BaseTravel b = g.GetComponent<BaseTravel>();
			if(b==null){
				b = g.AddComponent<BaseTravel>();
			}
			b.WithSpeedInTime(dir,speed,time,endFunction);
			return b;
		}

		//move to direction by speed with a time limit
		public void WithSpeedInTime(Vector2 dir,float speed,float time,BaseQuick.SimpleDelegate endFunction=null){
			onTheMove = true;
			this.target = null;
			//init vars
			this.speedX = speed*dir.normalized.x;
			this.speedY = speed*dir.normalized.y;
			this.totalTime = time;
			this.currentTime = 0;
			this.endFunc = endFunction;
		}

		//move to direction by speed
		public static BaseTravel WithSpeed(GameObject g,Vector2 dir,float speed,BaseQuick.SimpleDelegate endFunction=null){
			//get or create base component
			BaseTravel b = g.GetComponent<BaseTravel>();
			if(b==null){
				b = g.AddComponent<BaseTravel>();
			}
			b.WithSpeed(dir,speed,endFunction);
			return b;
		}

		//move to direction by speed
		public void WithSpeed(Vector2 dir,float speed,BaseQuick.SimpleDelegate endFunction=null){
			onTheMove = true;
			this.target = null;
			//init vars
			this.speedX = speed*dir.normalized.x;
			this.speedY = speed*dir.normalized.y;
			// totalTime 0 makes this travel endless until another call replaces it.
			this.totalTime = 0;
			this.currentTime = 0;
			this.endFunc = endFunction;
		}

		//move to target by speed
		public static BaseTravel ToTargetWithSpeed(GameObject g,GameObject target,float speed,BaseQuick.SimpleDelegate endFunction=null){
			//get or create base component
			BaseTravel b = g.GetComponent<BaseTravel>();
			if(b==null){
				b = g.AddComponent<BaseTravel>();
			}
			b.ToTargetWithSpeed(target,speed,endFunction);
			return b;
		}

		//move to target by speed
		public void ToTargetWithSpeed(GameObject target,float speed,BaseQuick.SimpleDelegate endFunction=null){
			onTheMove = true;
			//init vars
			this.target = target;
			this.speed = speed;
			this.totalTime = 0;
			this.currentTime = 0;
			this.endFunc = endFunction;
		}

		//move to target in time
		public static BaseTravel ToTargetInTime(GameObject g,GameObject target,float time,BaseQuick.SimpleDelegate endFunction=null){
			//get or create base component
			BaseTravel b = g.GetComponent<BaseTravel>();
			if(b==null){
				b = g.AddComponent<BaseTravel>();
			}
			b.ToTargetInTime(target,time,endFunction);
			return b;
		}

		//move to target in time
		public void ToTargetInTime(GameObject target,float time,BaseQuick.SimpleDelegate endFunction=null){
			onTheMove = true;
			//init vars
			this.target = target;
			// speed is left unchanged. With a nonzero time, the per-frame rate comes from the
			// remaining time instead.
			this.totalTime = time;
			this.currentTime = 0;
			this.endFunc = endFunction;
		}

		//end travel
		private void EndTravel(){
			//end travel
			onTheMove = false;
			BaseQuick.SimpleDelegate end = endFunc;
			//reset travel data in case it is used again 
			target = null;
			endFunc = null;
			totalTime = 0;
			currentTime = 0;
			speed = 0;
			//send end function if it has
			if(end!=null){
				// The callback runs after the fields are cleared, so a travel it starts is kept.
				end();
			}
		}
	}
}
