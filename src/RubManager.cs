/*
 * Detects a rubbing gesture on one target. Callers report the finger entering and leaving targets.
 * While the finger is inside, Update counts direction reversals of the first touch on each axis.
 * After 10 reversals it sends "clicked" with 0 to the target and resets; lifting the finger also
 * resets.
 */
using UnityEngine;

public class RubManager : MonoBehaviour {
	public static RubManager instance;
	private GameObject currentTarget;
	
	/// <summary>
	/// Last direction of movement on each axis, true meaning positive.
	/// </summary>
	private bool xD,yD;
	
	private bool isRubbing;
	private int directionChangesCpt;
	private bool isInside;
	
	private int changesToSayItsRubbed = 10;
	
	void Start() {
		
		if(instance != null){	
			Destroy(this);
		}else{
			instance = this;	
		}
		
		
		xD = true;
		yD = true;
		isInside = false;
	}
	
	public void fingerInside(GameObject target){
		if(!isInside){
			// Re-entering the same target keeps its reversal count.
			if(target != currentTarget){
				currentTarget = target;
				directionChangesCpt = 0;
			}
		}
		isInside=true;
	}
	
	public void fingerOutside(GameObject target){
		// Leaving any object other than the current target is ignored.
		if(target == currentTarget){
			isInside=false;
		}
	}
	
	void Update(){
		if(isInside && Input.touchCount != 0){
			Touch touch = Input.GetTouch(0); // First finger
			if (touch.phase == TouchPhase.Moved){
				Vector2 posDelta = Input.GetTouch(0).deltaPosition; // first finger position delta
				// Moving right then left flips xD and counts 1; reversing diagonally counts 2.
				if((xD && posDelta.x<0)||(!xD && posDelta.x>0)){
					directionChangesCpt ++;
					xD=!xD;
				}
				if((yD && posDelta.y<0)||(!yD && posDelta.y>0)){
					directionChangesCpt ++;
					yD=!yD;
				}
				
				if(directionChangesCpt>=changesToSayItsRubbed){
					// DontRequireReceiver means a target without a clicked method raises no error.
					currentTarget.SendMessage("clicked",0,SendMessageOptions.DontRequireReceiver);
					isInside = false;
					currentTarget = null;
					directionChangesCpt = 0;
				}
			}
			
			if (touch.phase == TouchPhase.Ended){
				isInside = false;
				currentTarget = null;
				directionChangesCpt = 0;
			}
		}
	}
}
