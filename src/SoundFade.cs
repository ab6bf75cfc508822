/*
 * Fades this object's AudioSource linearly between zero and SoundManager's maxSound over duration
 * seconds, and disables itself when done. activate fades in and desactivate fades out. Start
 * either activates or disables the component, depending on playOnAwake.
 */
using UnityEngine;

public class SoundFade : MonoBehaviour {

	public float duration;
	public bool playOnAwake;

	private float startTimer;
	private float old;
	private float target;
	private AudioSource sound;

	void Start () {
		if(playOnAwake)
			activate();
		else
			disable();
		sound = GetComponent<AudioSource>();
	}

	public void activate()
	{
		startTimer = Time.time;
		old = 0.0f;
		target = SoundManager.instance.maxSound;
	}

	public void desactivate()
	{
		startTimer = Time.time;
		old = SoundManager.instance.maxSound;
		target = 0.0f;
	}

	public void disable()
	{
		enabled = false;
	}

	void Update () {
		// duration is read every frame, so callers may set it after calling activate or
		// desactivate.
		if(startTimer+duration > Time.time)
		{
			float progress = (Time.time-startTimer)/duration;
			sound.volume = Mathf.Lerp(old,target,progress);
		}
		else {
			sound.volume = target;
			disable();
		}
	}
}
