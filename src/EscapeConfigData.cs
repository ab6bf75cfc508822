/*
 * Lists chapter ids; achievement checks load it from the EscapeGameData resource.
 */
using UnityEngine;

public class EscapeConfigData : ScriptableObject {
	public int[] idChapters;
}
