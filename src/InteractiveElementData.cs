/*
 * Describes one interactive element: its venue, placement, type, start state, needed items, and
 * linked triggers, items and dialogs.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class InteractiveElementData : ScriptableObject {
	public int id;
	public int idVenue;
	public string _name;
	public bool isRubbable ;
	public Vector3 position;
	public Vector2 dimension;
	/// <summary>
	/// Chapter loading compares this with values such as SCENERY_BIS and SWITCHABLE.
	/// </summary>
	public string idType;
	public string idStartState;
	public List<int> neededItem;
	public int arg1;
	public int arg2;
	public string sound;

	[SerializeField]
	public List <TriggerData> triggersList;
	public List <TriggerVenueData> triggerVenueList;
	public List <GivenItemData> itemList ;
	public List <DialogData> dialogList ;
}
