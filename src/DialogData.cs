/*
 * Holds a dialog's id, element id, and one-shot and triggered flags.
 */
using System;
using UnityEngine;

[Serializable]
public class DialogData : ScriptableObject {
	public int id;
	public int IE;
	public bool isOneShot;
	public bool isTriggered;
}
