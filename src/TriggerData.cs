using System;
using UnityEngine;

[Serializable]
public class TriggerData : ScriptableObject {
	public int idIE;		//DONT USE
	/// <summary>
	/// Key into GameManager.interactiveElements. state is passed to setTrigger on that element.
	/// </summary>
	public int idTarget;
	public string state;
	public int idNeededItem;	//DONT USE
}
