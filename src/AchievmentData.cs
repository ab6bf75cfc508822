/*
 * Describes one achievement: chapter, platform ids, type and match conditions.
 */
using UnityEngine;

public class AchievmentData : ScriptableObject {
	public int idChapter;
	public string GCId;
	public string steamID;
	public AchievmentType type;
	public int target;
	public int argInt;
	public string argString;
}
