using System;
using UnityEngine;

[Serializable]
public class SwitchableData : ScriptableObject {
	public int id;
	public bool rightValue;
	public bool startPic;	//show if the id is rigth, else hide
	public string _name;
	public int order;
	/// <summary>
	/// Must not be null. Its idType picks the component that receives this picture, and other types
	/// are ignored.
	/// </summary>
	public InteractiveElementData IE;
	public int reference;
	public int value;


}
