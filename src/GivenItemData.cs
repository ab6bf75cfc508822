/*
 * Links an element id to the item it gives and the item it needs.
 */
using UnityEngine;

public class GivenItemData : ScriptableObject {
	public int idIE;
	public int idGiventItem;
	public int idNeededItem;
}
