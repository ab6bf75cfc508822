/*
 * Counts a UILabel up from a start integer to an end integer over a duration, appending a suffix.
 * Init sets the values and shows the start, Play lets counting begin, and FixedUpdate advances one
 * step per elapsed interval. After the last step it sends the finish message and removes the
 * component.
 */
using UnityEngine;

public class NumberAnimator : MonoBehaviour {
	
	UILabel target;
	int sVal;
	int eVal;
	string str_complement;
	float animDuration;
	bool started = false;
	
	GameObject eventReceiver;
	string callWhenFinished;
	
	float startTimer;
	float stepTimer;
	
	int currentValue;
	
	public void Init(int duration)
	{
		animDuration = duration;
	}
	
	public void Play()
	{
		started = true;
	}
	
	public void AddFinishCall(GameObject _target, string function)
	{
		eventReceiver = _target;
		callWhenFinished = function;
	}
	
	public void Init(float _animDuration, int start, int end, string complement)
	{
		animDuration = _animDuration;
		str_complement = complement;
		
		target = GetComponent<UILabel>();
		
		sVal = start;
		eVal = end;
		
		currentValue = sVal;
		
		startTimer = Time.time;
		// Time per increment: 2 seconds from 0 to 100 gives 0.02 s per step.
		stepTimer = animDuration / (eVal - sVal);
		
		target.text = sVal + str_complement;
	}
	
	void FixedUpdate()
	{
		// Timing counts from Init, not Play. The loop catches up on several steps when more than
		// one interval has passed since the last call.
		while( started && startTimer + stepTimer < Time.time )
		{
			startTimer += stepTimer;
			
			currentValue ++;

			target.text = currentValue + str_complement;
			
			if( currentValue == eVal )
			{
				if( eventReceiver != null )
				{
					eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
				}
	
				Destroy( this );
				started = false;
			}	
		}
	}
}
