/*
 * Persistent music player: a single instance, whose parent object survives scene loads, plays
 * clips from Resources/Music through a looping SoundPlayer with one-second linear fades. After
 * each level load, playStageMusic chooses by scene name: EBook and MainMenu get their configured
 * tracks, and any other scene fades the music out. Volume is capped at the lower of
 * referenceVolume and soundControllerVolume, both 0.6 after Awake; changeBasisVolume moves only
 * the reference side. fadeIn and fadeOut record a start time and a target, and Update interpolates
 * toward it.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {
	
	static MusicController instance;
	[HideInInspector] public bool loops = true;
	private SoundPlayer soundPlayer;
	private AudioSource audioSource;
	public ClipAudio[] clipAudios;
	[HideInInspector] public ProjectStaticData data;
	private float referenceVolume = 1.0f;
	private float soundControllerVolume;
	private string lastId;
	
	private float fadeDuration = 1.0f;
	private float fadeTimer = -1.0f;
	private float oldVolume;
	private float newVolume = 1.0f;

	void Awake () 
	{	
		// A later copy destroys its whole parent hierarchy and returns, so the first instance and
		// its music keep running.
		if(GetInstance() != null)
		{
			Destroy(gameObject.transform.parent.gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject.transform.parent.gameObject);

		instance = this;

		data = Resources.Load<ProjectStaticData>("ProjectStaticData");
		
		audioSource = GetComponent<AudioSource>();
		audioSource.loop = loops;
		
		soundPlayer = gameObject.AddComponent<SoundPlayer>();
		soundPlayer.Init(clipAudios,audioSource,true,loops);

		referenceVolume = 0.6f;
		soundControllerVolume = 0.6f;
	}

	public void Pause(bool b)
	{
		if(b)
			audioSource.Pause();
		else 
			audioSource.Play();
	}

	public static MusicController GetInstance()
	{
		return instance;
	}

	public void playStageMusic(string audioClipName)
	{
		switch(Application.loadedLevelName)
		{
			case "EBook" : 
			
				// In EBook the configured override beats the passed name; OnLevelWasLoaded passes
				// an empty name, so on a load only the override can play.
				if(!string.IsNullOrEmpty(data.overrideEbookAudioClipName))
				{
					playSound(data.overrideEbookAudioClipName,true);
				}
				else if(!string.IsNullOrEmpty(audioClipName))
				{
					playSound(audioClipName,true);
				}
				
				break;
			
			case "MainMenu" :

				if(!string.IsNullOrEmpty(data.mainMenuAudioClipName))
				{
					playSound(data.mainMenuAudioClipName,true);
				}
				break;
				
			default :
				stopSound();
				break;
		}
	}

	void OnLevelWasLoaded(int level)
	{
		playStageMusic(string.Empty);
	}

	public void changeBasisVolume(float f)
	{
		referenceVolume = f;
	}
	
	public void playSound(string name, bool check)
	{
		AudioClip music = Resources.Load("Music/"+name) as AudioClip;
		lastId = name;

		// Any running fade stops. With check false, the clip restarts at the capped volume without
		// a fade. With check true, an id from clipAudios that is already playing keeps running at
		// the cap, and anything else fades in from zero.
		fadeTimer = -1;
		audioSource.volume = soundControllerVolume > referenceVolume ? referenceVolume : soundControllerVolume;

		if(!check) {
			audioSource.Stop();
			soundPlayer.playClip(music);
		}
		else {
			if(soundPlayer != null && !soundPlayer.IsPlayingClip(name))
			{
				if(soundPlayer.playClip(music))
					fadeIn();
			}
		}
	}

	public void stopSound()
	{
		//if only if we are playing
		if(audioSource != null && audioSource.isPlaying)
		{
			fadeOut();
		}
	}

	public void play()
	{
		// Replays the last name through the clipAudios table; a name that was loaded only from
		// Resources/Music has no entry there, and SoundPlayer logs it instead.
		if(lastId != string.Empty)
		{
			if(soundPlayer != null)
			{
				soundPlayer.play(lastId);
			}
		}
	}

	public void fadeIn()
	{
		oldVolume = 0.0f;
		audioSource.volume = oldVolume;
		newVolume = soundControllerVolume > referenceVolume ? referenceVolume : soundControllerVolume;
		fadeTimer = Time.time;
	}

	public void fadeOut()
	{
		// The fade starts from the capped volume, not the current one: with a cap of 0.6 and the
		// source at 0.2 mid fade-in, it jumps to 0.6, then falls to 0 over one second.
		oldVolume = soundControllerVolume > referenceVolume ? referenceVolume : soundControllerVolume;
		newVolume = 0.0f;
		audioSource.volume = oldVolume;
		fadeTimer = Time.time;
	}

	void Update()
	{
		if(fadeTimer != -1 && (Time.time - fadeTimer < fadeDuration))
		{
			// progress runs from 0 to 1 over fadeDuration; half a second into a fade-in toward
			// 0.6, the volume is 0.3.
			float progress = (Time.time - fadeTimer)/fadeDuration;
			audioSource.volume = Mathf.Lerp(oldVolume,newVolume,progress);
		}
		else if(fadeTimer != -1 && (Time.time - fadeTimer >= fadeDuration))
		{
			// The last frame snaps to the target and clears the timer, since the interpolating
			// branch stops short of progress 1.
			fadeTimer = -1;
			audioSource.volume = newVolume;
		}
	}
}
