/*
 * Keeps one persistent manager that loads player settings and the language choice at startup,
 * exposes them, and writes changes back. Awake keeps the first instance across scene loads and
 * destroys later copies. The first instance finds or spawns a loading screen and calls
 * InitParameters. InitParameters builds the shared ES2 settings, then reads quality, language and
 * sound from tagged entries in one saves file; the save methods write to the same tags through
 * saveData. Language and quality can be cycled, wrapping to the start after the last entry.
 */
using System;
using UnityEngine;

public class DataManager : MonoBehaviour {

	private static DataManager instance;

	/// <summary>
	/// Constants without an initializer default to 0.
	/// </summary>
	public static int ORIENTATION_PORTRAIT = 1;
	public static int ORIENTATION_LANDSCAPE = 2;
	public static int ORIENTATION_UNDEFINED;

	public static int ROTATION_0 ;
	public static int ROTATION_90 = 1;
	public static int ROTATION_180 = 2;
	public static int ROTATION_270 = 3;
	
	public static int PORTRAIT ;
	public static int PORTRAIT_UPSIDEDOWN = 1;
	
	public static int LANDSCAPE = 2;
	public static int LANDSCAPE_LEFT = 3;

	/// <summary>
	/// Created in InitParameters, so it stays null until the first instance's Awake runs.
	/// </summary>
	public static ES2Settings es2Settings;

	private PlayerDataManager playerDataManager;
	public GameObject splashScreenPrefab;
	private LoadingManager loadingScreen;
	private LocalizationManager localizationManager;


	//Languages
	private string currentLangIdentifier = "french";
	private LanguageData availableLanguages;
	private int currentLangIndex;
	private bool isLoadingOver;
	private bool soundOn = true;

	private QualityAppSettings qualitySettings;

	/// <summary>
	/// A copy made while an instance exists destroys its own GameObject and skips all
	/// initialization.
	/// </summary>
	void Awake () {
		if (GetInstance () != null) {
			Destroy(this.gameObject);
		}
		else{
			instance = this;
			DontDestroyOnLoad(this.gameObject);
			availableLanguages = Resources.Load<LanguageData>("Languages/AvailableLanguages");
			playerDataManager = GetComponent<PlayerDataManager> ();
			
			// A loader already in the scene is used; else one is spawned if a prefab is set.
			// Without either, LoadScene does nothing.
			loadingScreen = FindObjectOfType (typeof(LoadingManager)) as LoadingManager;
			if (loadingScreen == null && splashScreenPrefab != null) {
				GameObject splash = (GameObject)Instantiate(splashScreenPrefab, Vector3.zero, Quaternion.identity);
				loadingScreen = splash.GetComponent<LoadingManager> ();
			}

			// HIGH is the fallback when no quality tag was saved.
			qualitySettings = QualityAppSettings.HIGH;		
			InitParameters ();
		}
	}
	public void LoadScene(string sceneName){
		if (loadingScreen != null) {
			loadingScreen.LoadScene (sceneName);
		}
	}
	private void InitParameters(){
		es2Settings = new ES2Settings ();
		es2Settings.encrypt = false;
		// Every tag below is read from or written to saves.txt under the user's Personal folder.
		es2Settings.pcDataPath = Environment.GetFolderPath (Environment.SpecialFolder.Personal) + "/MELVEDOR/Escape";
		string savePath = es2Settings.pcDataPath + "/saves.txt";

		// Tagged paths keep several values in one file; the stored int is cast back to the enum.
		if (ES2.Exists (savePath + "?tag=quality")) {
			qualitySettings = (QualityAppSettings)ES2.Load<int> (savePath + "?tag=quality");
		}
		
		localizationManager = gameObject.GetComponent<LocalizationManager> ();
		LoadLanguages ();
		// If the identifier matches no available language, the index stays 0 and the localization
		// manager is not updated.
		LanguageInformation currentLang = GetLanguage (currentLangIdentifier); 	//Setting current language data id
		if (currentLang != null) {
			currentLangIndex = currentLang.id;
			localizationManager.setCurrentLanguage(GetLanguage(currentLangIdentifier));
		}
		if (ES2.Exists (savePath + "?tag=soundOn")) {
			loadSound(ES2.Load<bool> (savePath + "?tag=soundOn"));
		}
		// This is set last, so IsLoadingOver turns true only after the settings are read.
		isLoadingOver = true;
	}

	/// <summary>
	/// Maps the maximum texture size to a quality level: 1024 gives 0, 2048 gives 1, 4096 gives 2.
	/// Any other size starts at 0, so 8192 falls to the default and is then raised to 2 below.
	/// </summary>
	public int getAndroidOptimizedQuality () {
		int maxTextureSize = ParamsGetter.maxTextureSize;
		int quality = 0;
		switch (maxTextureSize) {
		case 1024 : quality = 0;break;
		case 2048 : quality = 1;break;
		case 4096 : quality = 2;break;
		default : quality = 0;break;
		}
		//if limit is superior to opengl version limit, use high quality anyway
		if (maxTextureSize >= 4096) {
			quality = 2;
		}


		return quality;
	}

	public LocalizationManager getLocalizationManager(){
		return localizationManager;
	}

	/// <summary>
	/// Updates the identifier, applies the language, then saves only the language tag.
	/// </summary>
	public void saveLanguage(LanguageInformation lang){

		currentLangIdentifier = lang.identifier;
		localizationManager.setCurrentLanguage(lang);
		saveData (ElementsToSave.LANGUAGE);
	}

	public string getSavedLanguage(){
		return currentLangIdentifier;
	}

	/// <summary>
	/// Looks up by the id field, not by array position.
	/// </summary>
	public LanguageInformation getCurrentLang(){
		return GetLanguage(currentLangIndex);
	}

	public LanguageInformation GetLanguage(string identifier){
		foreach (LanguageInformation info in availableLanguages.availableLanguages) {
			if(info.identifier == identifier){
				return info;
			}
		}
		return null;
	}

	public LanguageInformation GetLanguage(int id){
		foreach (LanguageInformation info in availableLanguages.availableLanguages) {
			if(info.id == id){
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// Advances the index and wraps, so with three languages index 2 becomes 0. GetLanguage(int)
	/// matches on id and returns null if no language has that id.
	/// </summary>
	public LanguageInformation OnChangeLanguage(){
		if (currentLangIndex + 1 < availableLanguages.availableLanguages.Length) {		//Go to next language // Else go back to start
			currentLangIndex++;
		} else {															//Cycling
			currentLangIndex = 0;
		}
		LanguageInformation current = GetLanguage (currentLangIndex);
		saveLanguage (current);	//Saving current language
		return current;
	}

	/// <summary>
	/// Falls back to the asset's default identifier when no language was saved.
	/// </summary>
	private void LoadLanguages(){
		string savePath = es2Settings.pcDataPath + "/saves.txt";
		if (ES2.Exists (savePath + "?tag=language")) {
			currentLangIdentifier = ES2.Load<string> (savePath + "?tag=language");
		}else{
			currentLangIdentifier = availableLanguages.defaultLangIdentifier;
		}
	}

	/// <summary>
	/// OPTIONS and unlisted values write nothing; each other case stores one field under its own
	/// tag.
	/// </summary>
	private void saveData (ElementsToSave toSave)
	{
		switch (toSave) {
		case ElementsToSave.OPTIONS:
			break;
		case ElementsToSave.MUTE:
			string savePath = es2Settings.pcDataPath + "/saves.txt";
			ES2.Save(soundOn, savePath + "?tag=soundOn");
			break;
		case ElementsToSave.LANGUAGE:
			savePath = es2Settings.pcDataPath + "/saves.txt";
			ES2.Save(currentLangIdentifier, savePath + "?tag=language");		//Saving new lang
			break;
		case ElementsToSave.QUALITY:
			savePath = es2Settings.pcDataPath + "/saves.txt";
			ES2.Save((int)qualitySettings, savePath + "?tag=quality");
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Applies a level directly, without storing it or changing the saved setting.
	/// </summary>
	public void changeQuality(QualityAppSettings settings){
		QualitySettings.SetQualityLevel ((int)settings);
	}

	/// <summary>
	/// Steps to the next enum value by int and wraps to FAST after the last one. It saves the
	/// choice but does not call QualitySettings.
	/// </summary>
	public void changeQuality(){
		if ((int)qualitySettings + 1 < Enum.GetValues (typeof(QualityAppSettings)).Length) {		//Go to next quality // Else go back to start
			qualitySettings = (QualityAppSettings)((int)qualitySettings +1);
		} else {															//Cycling
			qualitySettings = QualityAppSettings.FAST;
		}
		saveData (ElementsToSave.QUALITY);
	}

	public bool IsLoadingOver(){
		return isLoadingOver;
	}

	public bool IsSoundOn (){
		return soundOn;
	}

	/// <summary>
	/// Sets the flag through loadSound, then writes it to the soundOn tag.
	/// </summary>
	public void saveSound(bool b){
		loadSound (b);
		saveData (ElementsToSave.MUTE);
	}

	public void loadSound (bool b)
	{
		soundOn = b;
	}

	public static DataManager GetInstance(){
		return instance;
	}
	public PlayerDataManager getPlayerDataManager(){
		return playerDataManager;
	}
}
