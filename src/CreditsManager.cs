/*
 * Scrolls a credits object upward and returns to the chapter menu when it finishes or is skipped.
 * Start finds the persistent LoadingManager and starts a coroutine. After two seconds, that
 * coroutine adds a 30-second position tween toward yToReach, whose finish callback is endCredits.
 * The coroutine also stamps timer, and Update lets any key or left click end the credits once
 * timeToWaitBeforeExitActive seconds have passed since that stamp.
 */
using UnityEngine;
using System.Collections;

public class CreditsManager : MonoBehaviour {
	
	public GameObject creditsContent;

	public float yToReach;

	private bool clicked;
	private LoadingManager loadingScreen;

	public float timeForOneAsset = 2.0f;
	/// <summary>
	/// -1 means the scroll has not started; until startCredits sets it, Update ignores all input.
	/// </summary>
	private float timer = -1.0f;
	public float timeToWaitBeforeExitActive = 5.0f;

	void Start()
	{
		loadingScreen = FindObjectOfType(typeof(LoadingManager)) as LoadingManager;

		StartCoroutine("startCredits");
	}
	IEnumerator startCredits()
	{
		yield return new WaitForSeconds(2.0f);

		TweenPosition tween = creditsContent.AddComponent<TweenPosition>();
		tween.from = creditsContent.transform.localPosition;
		tween.to = new Vector3(creditsContent.transform.localPosition.x, yToReach, creditsContent.transform.localPosition.z);
		tween.duration = 30.0f;
		tween.eventReceiver = this.gameObject;
		tween.callWhenFinished = "endCredits";

		timer = Time.time;
	}

	void Update()
	{
		if(timer != -1.0f && (Time.time - timer >= timeToWaitBeforeExitActive))
		{
			if(Input.anyKeyDown || Input.GetMouseButtonUp(0))
			{
				endCredits();
			}
		}
	}

	private void endCredits()
	{
		// The tween callback and a skip input can both arrive; the flag makes the scene load start
		// only once.
		if(!clicked)
		{
			clicked = true;
			// Clearing LoadingManager's event first keeps handlers added earlier from firing after
			// the chapter menu loads.
			loadingScreen.resetEvents();
			loadingScreen.LoadScene("ChapterMenu");
		}
	}
}
