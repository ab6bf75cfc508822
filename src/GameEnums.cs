/*
 * Shared enumerations for achievement kinds, saved setting keys, IE states and types, and quality
 * levels, each numbered from zero.
 */
using UnityEngine;

public enum AchievmentType
{
	IE_STATE_TIME = 0,
	GAME_END = 1,
	ALL_LETTERS = 2,
	ALL_CRISTALS = 3
}

public enum ElementsToSave
{
	OPTIONS = 0,
	MUTE = 1,
	LANGUAGE = 2,
	QUALITY = 3
}

public enum IEStates
{
	NULL = 0,
	LOCKED = 1,
	UNLOCKED = 2,
	HIDDEN = 3,
	USED = 4
}

public enum IETypes
{
	ITEM = 0,
	CLOSEUP = 1,
	SCENERY = 2,
	SWITCHABLE = 3,
	TRIGGERED = 4
}

public enum QualityAppSettings
{
	FAST = 0,
	AVERAGE = 1,
	HIGH = 2
}
