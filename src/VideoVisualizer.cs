/*
 * Plays a sequence of MovieTextures full screen with matching AudioClips, then loads a scene.
 * playCurrentVideos fills the arrays, sums the durations and starts the first clip. Update moves
 * to the next clip when its duration has passed or skip is set, and loads sceneToLoad after the
 * last one. OnGUI draws the current texture while controllerTimer is not -1, and checkPcSkip
 * reacts to key or mouse presses. controllerTimer holds the start time of the current clip and
 * also serves as an inactive flag of -1.
 */
using UnityEngine;
using System.Collections;
using System;



public class VideoVisualizer : MonoBehaviour
{
	public bool standAloneComponent;
	public string sceneToLoad;
	bool skipped;
	
	AudioSource audioSource;
	
	public MovieTexture[] videosToPlay;
	public AudioClip[] audioClipsToPlay;
	
	AudioClip currentAudioClip;
	int currentIndex;
	float currentDuration;
	
	
	MovieTexture currentMovieTexture;
	
	float totalLength;
	float[] lengths;
	
	/// <summary>
	/// -1 means no video is running; Update and OnGUI both check for it.
	/// </summary>
	float controllerTimer = -1;
	
	bool switched;
	bool skip;
	
	DataManager dataManager;
	bool videoCanBeSkipped;
	
	void Awake()
	{		
		// Adds its own AudioSource at runtime, and all clip audio plays through it.
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		dataManager = DataManager.GetInstance();
	}
	
	void Start()
	{
		if(standAloneComponent)
		{
			videoCanBeSkipped = true;
			playCurrentVideos(null, null, sceneToLoad);
		}
	}
	
	void playCurrentVideos(UnityEngine.Object[] videos, UnityEngine.Object[] audioClips, string sceneToLoadAfterwards)
	{
		if(!dataManager.IsSoundOn())
		{
			audioSource.mute = true;
		}
		if(sceneToLoadAfterwards == null || sceneToLoadAfterwards == string.Empty)
		{
			Debug.Log("[ERR] scene to load can't be empty");
		}
		sceneToLoad = sceneToLoadAfterwards;
		
		// Returns early when neither the argument nor the inspector array holds a video.
		if(videos == null || videos.Length == 0)
		{	
			if(videosToPlay == null || videosToPlay.Length == 0)
			{
				Debug.Log("[ERR] videos tab can't be empty");
				return;
			}
		}	

		if(audioClips != null && audioClips.Length > 0 )
		{
			audioClipsToPlay = (AudioClip[])audioClips;
		}
		
		if(videos != null && videos.Length > 0)
		{
			videosToPlay = (MovieTexture[])videos;
		}	

		totalLength = 0;
		// lengths caches each duration by index so Update can read the next clip's length;
		// totalLength is their sum.
		lengths = new float[videosToPlay.Length];
			for(int i= 0; i< videosToPlay.Length;i++)
			{
				totalLength += videosToPlay[i].duration;
				lengths[i] = videosToPlay[i].duration;
			}

		currentDuration = lengths[currentIndex];
			currentMovieTexture = videosToPlay[currentIndex];
			// Clips are indexed in step with the videos, so audioClipsToPlay needs at least as
			// many entries as videosToPlay.
			currentAudioClip = audioClipsToPlay[currentIndex];
	
		StartCoroutine("initCurrentVideo");
		
		controllerTimer = Time.time;
	}

	void Update()
	{
		// Precedence groups this as (videoCanBeSkipped && running && elapsed) || skip. So skip
		// alone forces an advance, while timed advances need videoCanBeSkipped, which only Start
		// sets, in standalone mode.
		if( videoCanBeSkipped && controllerTimer != -1 && ( Time.time - controllerTimer ) >= currentDuration || skip )
		{
			if(currentMovieTexture != null)
			{
				currentMovieTexture.Stop();
				audioSource.Stop();
			}
			skip = false;
			switched=true;
			// At the last index it stops the timer and loads the scene instead of advancing.
			if(currentIndex == videosToPlay.Length-1)
			{	
				controllerTimer = -1;
				Application.LoadLevel(sceneToLoad);

			}else
			{
				currentIndex++;
				currentDuration = lengths[currentIndex];
				currentMovieTexture = videosToPlay[currentIndex];
				currentAudioClip = audioClipsToPlay[currentIndex];
				
				StartCoroutine("initCurrentVideo");
				controllerTimer = Time.time;
			}	
		}
		else if( videoCanBeSkipped && switched && controllerTimer != -1 && ( Time.time - controllerTimer ) >= totalLength ) 
		{
			// Fallback that applies only after a switch, once the summed length of all clips has
			// passed since the latest start.
			controllerTimer = -1;
			Application.LoadLevel(sceneToLoad);
		}
		
		checkPcSkip();
	}
	
	/// <summary>
	/// The method has no yield, so invoking it runs the whole body at once and returns null rather
	/// than an iterator.
	/// </summary>
	IEnumerator initCurrentVideo()
	{
		currentMovieTexture.Stop();
		currentMovieTexture.Play();
		audioSource.clip = currentAudioClip;
		audioSource.Play();
		return null;
	}
		
	void OnGUI()
	{
		if( currentMovieTexture != null && controllerTimer != -1)
		{
			// The Y term works out to 0, so the texture covers the whole screen, stretched.
			GUI.DrawTexture(new Rect(0, Screen.height / 2f -Screen.height/2f, Screen.width, Screen.height),currentMovieTexture, ScaleMode.StretchToFill);
		}	
	}
	
	void checkPcSkip()
	{
		if( Input.anyKeyDown  || Input.GetMouseButtonDown(0) )
		{				
			if(!skipped)
			{			
				// On the last video a press stops the audio and loads the scene at once. Earlier
				// presses advance only in standalone mode.
				if(currentIndex+1 == videosToPlay.Length)
				{
					audioSource.Stop();
					Application.LoadLevel(sceneToLoad);
				}
				else
				{
					// Re-entering playCurrentVideos restarts controllerTimer and sums totalLength
					// again.
					if(standAloneComponent)
					{                
						currentIndex++;
						playCurrentVideos(null,null, sceneToLoad);
						
					}	
					skipped = false;
				}
			}	
		}	
	}	
}
