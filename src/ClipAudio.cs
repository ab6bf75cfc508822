/*
 * Serializable pairing of an id with alternative clips, looked up by SoundPlayer.
 */
using UnityEngine;

[System.Serializable]
public class ClipAudio {
	public string id;
	public AudioClip[] audioClips;

	public override string ToString()
	{
		return "ClipAudio ["+id+"] "+audioClips.Length;
	}
}
