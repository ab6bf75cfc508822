/*
 * Plays named UI sounds from an inspector list through NGUITools, using one static instance.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SoundData
{
	public string id;
	public AudioClip sound;
}

public class SoundManager : MonoBehaviour {
	public SoundData[] soundDatas;
	public static SoundManager instance;
	public float maxSound;

	Dictionary<string,AudioClip> sounds;

	/// <summary>
	/// Sounds play only while this is true, and it starts false.
	/// </summary>
	public bool enabled = false;

	void Awake()
	{
		if(instance == null)
			instance = this;
		else
			Destroy(this);
		
		sounds = new Dictionary<string, AudioClip>();
		foreach(SoundData data in soundDatas)
		{
			// Dictionary.Add throws on a repeated key, so each id may appear only once in
			// soundDatas.
			sounds.Add(data.id,data.sound);
		}
	}

	public void playSound(string id)
	{
		if(sounds.ContainsKey(id) && enabled)
		{
			NGUITools.PlaySound(sounds[id]);
		}
	}
}
