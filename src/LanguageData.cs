/*
 * Holds the available languages and the identifier used when none was saved.
 */
using UnityEngine;

public class LanguageData : ScriptableObject {
	public LanguageInformation[] availableLanguages;
	public string defaultLangIdentifier = "french";
}
