/*
 * Animates a UILabel from zero to a target time value over a duration, formatted through
 * GameManager.instance.timeToString. When the time is up it shows the exact target, sends the
 * optional finish message and removes itself.
 */
using UnityEngine;

public class TimerAnimator : MonoBehaviour {
	
	float duration;
	float targetValue;
	
	float startTimer;
	
	UILabel target;
	
	GameObject eventReceiver;
	string callWhenFinished;
	
	public void Init(float time, float value)
	{
		target = GetComponent<UILabel>(); 
		
		duration = time;
		targetValue = value;
		
		startTimer = Time.time;
	}
	
	public void AddFinishCall(GameObject _target, string function)
	{
		eventReceiver = _target;
		callWhenFinished = function;
	}
	
	void FixedUpdate()
	{
		// Linear share of the elapsed time: halfway through a 2 s run toward 60, the label shows
		// 30.
		float value = targetValue * ( ( Time.time - startTimer ) / duration );
		target.text = GameManager.instance.timeToString(value);
		
		if( Time.time > (startTimer + duration) )
		{
			target.text = GameManager.instance.timeToString(targetValue);
			
			if( eventReceiver != null )
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
			
			Destroy(this);		
		}
	}
}
