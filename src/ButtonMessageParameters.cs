/*
 * Holds one int and one string set in the inspector, with no behaviour.
 */
using UnityEngine;

public class ButtonMessageParameters : MonoBehaviour {

	public int intParam;
	public string stringParam;

}
