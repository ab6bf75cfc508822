/*
 * Holds a venue trigger: its target id and the state to set.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerVenueData : ScriptableObject {
	public int idIE;		//DONT USE
	public int idTarget;
	public string state;
}
