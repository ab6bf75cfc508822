/*
 * Loads one language's key-value table from a text asset under "Resources/Languages" and answers
 * text lookups from it. A missing key returns the key itself. GetText strips surrounding "%%"
 * markers, and GetDBText builds keys of the form "table-field_lc-id". isInitOver reports whether
 * any load has succeeded.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizationManager : MonoBehaviour {
	
	private bool init;
	
	Dictionary<string, string> mDictionary;
	
	/**Check if the language has been loaded already or not*/
	public bool isInitOver()
	{
		return init;
	}
	
	public void setCurrentLanguage(LanguageInformation lang)
	{
		LoadLanguage(lang.identifier);
	}
	
	public bool LoadLanguage (string locFileName)
	{
		string strLanguages="Languages/";			
		string locPath = strLanguages+locFileName;
		
		TextAsset asset = Resources.Load(locPath, typeof(TextAsset)) as TextAsset;
		// A missing asset returns false and leaves the dictionary and init unchanged.
		if(asset==null){
			Debug.Log(locPath+" file not found.");
			return false;
		}
		ByteReader reader = new ByteReader(asset);
		
		Set(reader.ReadDictionary());
		
		init=true;
		return true;
	}
	
	public void Set (Dictionary<string, string> dictionary)
	{			
		mDictionary = dictionary;
	}
	
	public string GetText (string key)
	{
		// "%%title%%" is looked up as "title".
		if(key.StartsWith("%%") && key.EndsWith("%%"))
		{
			key=key.Substring(2,key.Length-4); //Delete the "%%"
		}
		
		string val;
		return mDictionary.TryGetValue(key, out val) ? val : key;
	}
	
	public string GetDBText(string table,string field,int id)
	{
		// Example: GetDBText("item", "name", 3) looks up "item-name_lc-3".
		if(!field.EndsWith("_lc"))
		{
			field=field+"_lc";
		}
		return GetText(table+"-"+field+"-"+id);
	}
	
	// Use this for initialization
	void Start () {
		
		
	}
	
	public void externalLoadLanguage(){
		DataManager dmInstance = DataManager.GetInstance();
		//Load languages
		LoadLanguage(dmInstance.getSavedLanguage());	
	}
}
