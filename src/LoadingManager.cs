/*
 * Persistent scene loader that fades a loading screen in, loads a level asynchronously, waits,
 * then fades the screen out. LoadScene picks the level name, checks that a loading screen exists
 * and runs the loadNewLevel coroutine; with ON_START it runs from Start on levelNameToLoad. After
 * the load it applies the saved sound setting to the global listener volume, raises
 * splashScreenOver once, and then drops every handler.
 */
using UnityEngine;
using System.Collections;

public class LoadingManager : MonoBehaviour {
	
	public delegate void SplashScreenOverHandler();
	public event SplashScreenOverHandler splashScreenOver;
	
	public GameObject loadingScreen;
	public UITweener uiTweener;
	public float fadeInDuration = 1.5f;
	public float fadeOutDuration = 1.5f;
	
	public enum LoadingType {ON_CALL,ON_START}
	public string levelNameToLoad;
	public LoadingType loadingType = LoadingType.ON_CALL;

	private DataManager dataManager;
	
	void Awake()
	{
		dataManager = DataManager.GetInstance();

		// Kept across loads, so the coroutine keeps running after the new level replaces the
		// current scene.
		DontDestroyOnLoad(gameObject);
		loadingScreen.SetActive(false);
	}
	
	void Start()
	{
		if(loadingType == LoadingType.ON_START)
		{
			LoadScene(levelNameToLoad);
		}
	}
	
	/// <summary>
	/// A non-empty argument wins over levelNameToLoad; when both are null or empty, it logs an
	/// error and loads nothing.
	/// </summary>
	public void LoadScene(string sceneToLoad)
	{
		string levelName = string.Empty;
		if(!string.IsNullOrEmpty(sceneToLoad))
		{
			levelName = sceneToLoad;
		}
		else if(!string.IsNullOrEmpty(levelNameToLoad))
		{
			levelName = levelNameToLoad;
		}

		if(string.IsNullOrEmpty(levelName))
		{
			Debug.LogError("Can't find a scene to load...");
			return;
		}

		if(loadingScreen == null)
		{
			Debug.LogError("Can't find loading screen...");
			return;
		}

		StartCoroutine("loadNewLevel",levelName);
	}
	
	IEnumerator loadNewLevel(string toLoad)
	{
		loadingScreen.SetActive(true);

		// One tweener serves both fades: its duration is set before each Play, which runs forward
		// for the fade-in and backward for the fade-out.
		uiTweener.duration = fadeInDuration;
		
		uiTweener.Play(true);
		
		yield return new WaitForSeconds(fadeInDuration);
		
		yield return Application.LoadLevelAsync(toLoad);
		
		// The fade-out starts only fadeOutDuration seconds after the new level is ready, so the
		// screen stays covered that long.
		yield return new WaitForSeconds(fadeOutDuration);
		
		uiTweener.duration = fadeOutDuration;
		uiTweener.Play(false);

		if(dataManager != null)
		{
			AudioListener.volume = dataManager.IsSoundOn() ? 1.0f : 0.0f;
		}
		
		if(splashScreenOver != null)
		{
			splashScreenOver();
			// Clearing after the call means each subscription covers a single completed load.
			splashScreenOver = null;
		}
	}

	public void resetEvents()
	{
		splashScreenOver = null;
	}

	public bool isEventNull()
	{
		return (splashScreenOver == null);
	}
}
