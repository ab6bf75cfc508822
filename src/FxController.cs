/*
 * Gives an object a second, looping AudioSource for effect sounds, driven through a SoundPlayer,
 * next to the AudioSource already on the object, which serves as a reference sound. Awake must run
 * before Init, because Init hands the created source to the new SoundPlayer, and playMobSound
 * needs Init to have run. Playing a mob sound stops the reference source. stopSounds starts a
 * one-second fade that ends by muting the effect source.
 */
using UnityEngine;

public class FxController : MonoBehaviour {

	SoundPlayer soundPlayer;
	AudioSource audioSource;
	AudioSource referenceAudioSource;
	public ClipAudio[] clipAudios;
	public string referenceClipName;

	private float startFadeOutTimer = -1;

	public AudioSource getAudioSource()
	{
		return audioSource;
	}

	void Awake () {

		referenceAudioSource = GetComponent<AudioSource>();

		audioSource = gameObject.AddComponent<AudioSource>();
		// Linear rolloff between 8 and 14 units: full volume within 8, fading to silence at 14.
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.minDistance = 8.0f;
		audioSource.maxDistance = 14.0f;
		audioSource.spread = 0;
		audioSource.pan = 1.0f;
		audioSource.loop = true;
	}

	void stopSounds()
	{
		startFadeOutTimer = Time.time;
	}

	#region fadeOut

	void Update()
	{
		if(startFadeOutTimer != -1 && (Time.time - startFadeOutTimer <= 1.0f))
		{
			float progress = Time.time - startFadeOutTimer;
			// This lerps from the current volume each frame, so the drop compounds: a frame at
			// progress 0.5 halves whatever volume is left, and progress 1.0 gives zero.
			audioSource.volume = Mathf.Lerp(audioSource.volume,0.0f,progress);
		}
		else if(startFadeOutTimer != -1 && (Time.time - startFadeOutTimer > 1.0f))
		{
			// After one second the timer is cleared and the source is muted; nothing in this class
			// unmutes it.
			startFadeOutTimer = -1;
			audioSource.mute = true;
		}
	}
	#endregion

	public void Init()
	{
		soundPlayer = gameObject.AddComponent<SoundPlayer>();
		soundPlayer.Init(clipAudios,audioSource,false,false);
	}

	void playReferenceSound()
	{
		if(!referenceAudioSource.isPlaying) {
			referenceAudioSource.Play();
		}
	}

	public void playMobSound(string id, bool check)
	{
		// With check false, the current effect is cut before the new id plays; with check true,
		// the id plays only when SoundPlayer does not report it as the clip already playing.
		if(!check) {
				audioSource.Stop ();
			soundPlayer.play(id);
		}
		else {
		// if not already in play, play it, if not do nothings
		if(!soundPlayer.IsPlayingClip(id))
				soundPlayer.play (id);
		}

		if(referenceAudioSource != null)
		{
			referenceAudioSource.Stop();
		}
	}

	public void stopSound(string soundToStop)
	{
		audioSource.Stop();
	}

	public SoundPlayer getSoundPlayer()
	{
		return soundPlayer;
	}
}
