/*
 * Fades a SpriteRenderer's alpha from one value to another. Play sets the end time and the
 * starting alpha, and Update interpolates until that time. It then sets the final alpha, notifies
 * targetOnFinish and destroys the component.
 */
using UnityEngine;

public class Unity2dTweenAlpha : MonoBehaviour {

	public float from;
	public float to;
	public float timer;
	public float duration;
	
	SpriteRenderer sprite;
	
	public GameObject targetOnFinish;
	public string callWhenFinished;
	
	public void Play( float _duration, float _from, float _to )
	{
		duration = _duration;		
		timer = Time.time + duration;
		
		from = _from;
		to = _to;
		
		sprite = GetComponent<SpriteRenderer>();
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, from);		
	}
	
	void Update ()
	{
		float secondsRemaining = timer - Time.time;
		
		if( timer > Time.time )
		{
			// Despite its name, this is the fraction already elapsed: with a 1 s duration and 0.25
			// s left, it is 0.75.
			float percentRemaining = 1.0f -(secondsRemaining / duration);
						
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, from + percentRemaining * (to - from));
		}
		else
		{
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, to);
			
			
			if( targetOnFinish )
				targetOnFinish.SendMessage(callWhenFinished);
			
			Destroy( this );
		}
			
	}
}
