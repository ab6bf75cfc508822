/*
 * Plays clips on an AudioSource handed to Init, looking up ClipAudio entries by id. In music mode,
 * the first clip of an entry replaces the source's clip and plays with the given loop setting.
 * Otherwise a random clip of the entry is fired with PlayOneShot, which leaves the source's clip
 * unchanged. The two IsPlaying and IsProcessing checks compare the source's current clip against
 * an entry's clips.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
	private AudioSource audioSource;
	private ClipAudio[] clipAudios;
	private bool isMusicController;
	private bool loops;

	public void Init(ClipAudio[] clips, AudioSource source, bool musicController, bool loops)
	{
		audioSource = source;
		clipAudios = clips;
		isMusicController = musicController;
		this.loops = loops;
	}

	public void setLoop(bool b)
	{
		audioSource.loop = b;
	}

	public bool play(string id, bool stopCurrent){
		if(stopCurrent)
		{
			stopClip();
		}
		return play(id);
	}

	/// <summary>
	/// Bypasses the id table; IsPlayingClip can match this clip only if some entry also lists it.
	/// </summary>
	public bool playClip(AudioClip clip)
	{
		audioSource.clip = clip;
		audioSource.Play();
		
		return true;
	}

	/// <summary>
	/// Returns true only in music mode; a found effect returns false, just like a missing id.
	/// </summary>
	public bool play(string id)
	{
		ClipAudio clip = getClip (id);
		
		if(clip != null)
		{
			if(isMusicController)
			{
				audioSource.loop = loops;

				audioSource.clip = clip.audioClips[0];

				audioSource.Play();
				return true;
			}
			else {
				if(clip.audioClips.Length > 0)
				{
					// Random.Range with ints excludes the maximum, so for three clips the index is
					// 0, 1 or 2.
					int randomIndex = UnityEngine.Random.Range(0,clip.audioClips.Length);
					audioSource.PlayOneShot(clip.audioClips[randomIndex]);
				}
			}
		}
		else
		{
			Debug.Log("[ERR]can't find clip for id : "+id);
		}
		return false;
	}

	public ClipAudio getClip(string id)
	{
		ClipAudio p_Clip = null;
		// Linear scan in which the first entry with a matching id wins, giving null when none
		// match.
		for(int i = 0; i < clipAudios.Length; i++)
		{
			if(id == clipAudios[i].id)
			{
				p_Clip = clipAudios[i];
				break;
			}
		}

		return p_Clip;
	}

	public bool IsProcessingSound(string id)
	{
		ClipAudio clip = getClip(id);
		bool res = false;
		if(clip != null)
		{
			for(int i = 0; i < clip.audioClips.Length ; i++)
			{
				if(clip.audioClips[i] == audioSource.clip && clip.id == id)
				{
					res = true;
					break;
				}
			}
		}
		return res;
	}

	/// <summary>
	/// Same match as IsProcessingSound, but it also requires the source to be playing right now.
	/// </summary>
	public bool IsPlayingClip(string id)
	{
		
		ClipAudio p_Clip = getClip(id);
		bool res = false;
		
		if(p_Clip != null && audioSource.isPlaying)
		{
			for(int i = 0; i < p_Clip.audioClips.Length; i++)
			{
				if(p_Clip.audioClips[i] == audioSource.clip && p_Clip.id == id)
				{
					res = true;
					break;
				}
			}	
		}
		
		return res;
	}

	public void stopClip()
	{
		audioSource.Stop();
		audioSource.clip = null;
	}
}
