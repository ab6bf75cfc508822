/*
 * Describes one venue: screen, name, right and left ids, and its start-enabled flag.
 */
using System;
using UnityEngine;

[Serializable]
public class VenueData : ScriptableObject {
	public int id;
	public string screen;
	public string _name ;
	public int id_right;
	public int id_left;
	public bool starts_enabled = false;
}
