/*
 * Describes an item's flags, the item it is part of, and its component items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ItemData : ScriptableObject {
	public int id;
	public string _name ;
	public bool hasHelp;
	public bool isReusable;
	public bool isStackable ;
	public bool isZoomable;
	public ItemData partOf;
	public List<ItemData> components;
}
