/*
 * Holds the ItemData passed to create, so other code can read it from the game object.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	public ItemData data;

	public void create(ItemData _data){
		data = _data;
	}
}
