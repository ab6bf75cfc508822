/*
 * Calls load on the assigned EscapeDataManager when this object is clicked.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	public EscapeDataManager esc;
	
	void OnMouseDown()
	{
		esc.load();
	}
}
