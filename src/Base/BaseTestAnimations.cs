/*
 * Steps an Animator integer parameter from minAnimState up to maxAnimState, one step every
 * changeTime seconds, then wraps to the minimum.
 */
using UnityEngine;
namespace Base{
	public class BaseTestAnimations : BaseMonoBehaviour{
		public int minAnimState;
		public int maxAnimState=3;
		public string varName="AnimState";
		public float changeTime=2f;
		
		float time;
		int animState;		
		Animator animator;
		
		void Start(){
			animator = GetComponent<Animator>();
			animState = minAnimState;
			if(animator != null){
				animator.SetInteger(varName, animState);
			}
		}
		void Update(){
			time += Time.deltaTime;
			if(time >= changeTime){
				animState++;
				time = 0;
				// With min 0 and max 3 the values run 0, 1, 2, 3, 0.
				if(animState > maxAnimState){
					animState = minAnimState;
				}
				if(animator != null){
					animator.SetInteger(varName, animState);
				}
			}
		}
	}
}
