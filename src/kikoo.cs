/*
 * Logs a fixed message when the object's collider is clicked; Start and Update are empty.
 */
using UnityEngine;

public class kikoo : MonoBehaviour
{
	void Start()
	{
	
	}
	
	void Update()
	{
	
	}
	
	void OnMouseDown()
	{
		Debug.Log("kikoo");
	}
}
