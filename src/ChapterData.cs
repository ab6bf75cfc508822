/*
 * Holds one chapter's music, logo, text and start venue; it is loaded by id from GameData/Chapter.
 */
using UnityEngine;
using System;

[Serializable]
public class ChapterData : ScriptableObject {
	public int id;
	public string idSprite;
	public Vector3 logoPosition;
	public AudioClip ambianceMusic;
	public AudioClip titleMusic;
	public int startVenue;
	public string _name;
	public string letterText;
	public string urlWalkthrough;
}
