/*
 * Runs the in-game HUD as one shared instance: venue arrows, the dialog line, the side menu, the
 * item zoom, the end screen, letters and popups. A venue change fades darkBg in, and its finish
 * callback asks GameManager to switch venues. isProcessingViewChange blocks the arrows until
 * switchBlackScreen(false) clears it. locked is set by zoomItem and cleared only by zoomFadeDone
 * after HUDZoom fades out, so the arrows, back and zoom ignore input in between. The end screen's
 * counters run one after another through finish callbacks.
 */
using UnityEngine;
using System.Collections;

public class HUDManager : MonoBehaviour {
	public static HUDManager instance;
	public TweenPosition sideMenu;
	public TweenRotation sideArrow;
	bool sideState;

	public int maxCrystals;
	public UILabel crystalQtyLabel;

	public int maxLetters;
	public UILabel letterQtyLabel;

	public UILabel dialLabel;

	public TweenAlpha darkBg;

	public GameObject rightVenueBtn;
	public GameObject leftVenueBtn;
	bool isProcessingViewChange;

	public HUDZoom zoomItemHUD;
	public GameObject zoomCross;
	bool locked;

	public GameObject backBtn;

	VenueData currentVenue;

	public GameObject GameHUD;
	public GameObject EndScreenUI;
	public GameObject PromptExit;
	public UILabel EndScreenTime;
	public UILabel EndScreenCrystal;
	public UILabel EndScreenLetters;
	public GameObject EndScreenGlass;
	public GameObject GlassBtn;

	public GameObject LetterScreen;
	public UILabel letterText;
	public GameObject letterPart1;
	public UILabel letterTextp2;
	public GameObject letterPart2;
	public UILabel letterTextp3;
	public GameObject letterPart3;

	public TweenAlpha blackFade;
	public SoundFade soundFade;

	public GameObject popupHelp;
	public GameObject popupTuto;

	#region Init
	void Start () {
		// The first HUD to start becomes instance. A later copy destroys its game object, and
		// because Destroy is deferred, the rest of Start still runs.
		if (instance != null) {
			Destroy(this.gameObject);
		} else {
			instance = this;
			sideState = false;
		}

		zoomCross.SetActive(false);
		locked = false;

		GameObject tmp = new GameObject();
		zoomItemHUD = tmp.AddComponent<HUDZoom>();
		tmp.transform.parent = GameManager.instance.gameObject.transform;
		tmp.transform.localScale = new Vector3(1,1,1);
		tmp.name = "[HUD]Zoom";

		EndScreenUI.SetActive(false);
		GameHUD.SetActive(true);


	}
	#endregion

	#region Venues
	public void setNewVenue(VenueData data) {
		currentVenue = data;
		// With only a left exit, the right arrow is hidden. With both ids at 0, it stays at zero
		// rotation and acts as a return button (see rightVenue). Otherwise it is turned to 90
		// degrees if the right venue is accessible, or hidden if not.
		rightVenueBtn.SetActive(data.id_left != 0 && data.id_right == 0 ? false : true);
		leftVenueBtn.SetActive(checkVenueAccessibility(data.id_left));

		if (data.id_right == 0 && data.id_left == 0) {
			rightVenueBtn.transform.localEulerAngles = new Vector3(0,0,0);
		}else if (checkVenueAccessibility(data.id_right)) {
			rightVenueBtn.transform.eulerAngles = new Vector3(0,0,90);
		}else{
			rightVenueBtn.SetActive(false);
		}

	}

	public bool checkVenueAccessibility(int id) {
		// Id 0 means there is no neighbour, and an id missing from GameManager.venues also counts
		// as inaccessible.
		if (id == 0) {
			return false;
		}
		if (GameManager.instance.venues.ContainsKey(id)) {
			return GameManager.instance.venues[id].checkAvailability();
		} else {
			return false;
		}
	}

	public void switchBlackScreen(bool state) {
		// Fading in registers blackScreenAnimEnded so the switch happens once the screen is dark.
		// Fading out clears isProcessingViewChange so the arrows respond again.
		if (state) {
			hideDial();
			darkBg.enabled = true;
			EventDelegate ev = new EventDelegate();
			ev.methodName = "blackScreenAnimEnded";
			ev.target = this;
			darkBg.AddOnFinished(ev);
			darkBg.Play(true);
		} else {
			darkBg.enabled = true;
			darkBg.PlayReverse();
			isProcessingViewChange = false;
		}
	}

	public void blackScreenAnimEnded() {
		GameManager.instance.switchVenues();
	}
	#endregion

	public void updateCrystal(int qty) {
		crystalQtyLabel.text = qty+"/"+maxCrystals;
	}

	public void displayDial(string dial) {
		// The tween restarts from the beginning on every call, so each new line replays it.
		// hideDial reuses this with an empty string.
		TweenAlpha anim = dialLabel.GetComponent<TweenAlpha>();
		anim.ResetToBeginning();
		anim.enabled = true;
		anim.PlayForward();
		dialLabel.text = dial;
	}

	public void hideDial() {
		displayDial(string.Empty);
	}

	#region Clicks

	/// <summary>
	/// On click on right arrow
	/// Reroute to correct venue or go back to previous if nowhere to go
	/// </summary>
	public void rightVenue() {
		if (!locked && !isProcessingViewChange) {
			// A venue with no neighbours returns to the previous venue without setting
			// isProcessingViewChange, so no fade lock is taken.
			if (currentVenue.id_left == 0 && currentVenue.id_right == 0) {
                GameManager.instance.backToPreviousVenue();
			} else {
				isProcessingViewChange = true;
				GameManager.instance.displayVenue(this.currentVenue.id_right);
			}
		}
	}

	/// <summary>
	/// On click on left arrow
	/// Display venue
	/// </summary>
	public void leftVenue() {
		if (!locked && !isProcessingViewChange) {
			isProcessingViewChange = true;
			GameManager.instance.displayVenue(this.currentVenue.id_left);
		}
	}

	/// <summary>
	/// Back button was clicked
	/// </summary>
	public void back() {
		if (!locked) {
			PromptBackToMainMenu();
		}
	}

	/// <summary>
	/// On display of item in inventory
	/// </summary>
	public void sideMenuClicked() {
		// The pending finish callback is cleared first, so this manual toggle does not chain into
		// sideAnimFwdEnded or sideAnimBwdEnded.
		sideAnimBwdEnded();
		sideMenuMove();
	}

	#endregion

	#region inventoryManager
	/*  do something when an item is added into the inventory */
	public void createItem(ItemData data) {
		InventoryManager.instance.addItem(data);
	}
	#endregion

	#region Zoom
	/* Function called when item needs to be zoomed */
	public void zoomItem(ItemData data) {
		// Ignored during a venue change or while a zoom is open or still fading. Scene input stays
		// off until exitZoom.
		if (!isProcessingViewChange && !locked) {
			rightVenueBtn.GetComponent<UISprite>().alpha = 0;
			leftVenueBtn.GetComponent<UISprite>().alpha = 0;
			zoomCross.SetActive(true);
			zoomItemHUD.init(data);
			locked = true;
			InputManager.enable(false);
		}
	}

	public void exitZoom() {
		// close returns false unless the zoom is fully visible, so a click during the fade-in does
		// nothing.
		if (zoomItemHUD.close()) {
			InputManager.enable(true);
			rightVenueBtn.GetComponent<UISprite>().alpha = 1;
			leftVenueBtn.GetComponent<UISprite>().alpha = 1;
			zoomCross.SetActive(false);
		}
	}

	public void zoomFadeDone() {
		locked = false;
	}
	#endregion


	#region Side Menu
	public void sideMenuMove() {
		sideState = !sideState;
		if (sideState) {
			sideMenu.enabled = true;
			sideMenu.Play(true);
			sideArrow.enabled = true;
			sideArrow.Play(true);
		} else {
			sideMenu.enabled = true;
			sideMenu.PlayReverse();
			sideArrow.enabled = true;
			sideArrow.PlayReverse();
		}
	}

	/// <summary>
	/// Opens the menu briefly on its own: a closed menu opens with sideAnimFwdEnded as its finish
	/// callback and the arrow collider off. An open menu only refreshes its counters.
	/// </summary>
	public void sideMenuAnim() {
		if (!sideState) {
			sideMenu.callWhenFinished = "sideAnimFwdEnded";
			sideMenu.eventReceiver = gameObject;
			sideArrow.GetComponent<BoxCollider>().enabled = false;
			sideMenuMove();
		} else {
			crystalQtyLabel.text = GameManager.instance.getCrystals()+"/"+maxCrystals;
			letterQtyLabel.text = GameManager.instance.getLetters()+"/"+maxLetters;
		}
	}

	public void sideAnimFwdEnded() {
		// The next finish callback becomes sideAnimBwdEnded, and delayAnim closes the menu one
		// second later and re-enables the arrow collider.
		sideMenu.callWhenFinished = "sideAnimBwdEnded";
		sideMenu.eventReceiver = gameObject;
		crystalQtyLabel.text = GameManager.instance.getCrystals()+"/"+maxCrystals;
		letterQtyLabel.text = GameManager.instance.getLetters()+"/"+maxLetters;
		StartCoroutine("delayAnim");
	}

	IEnumerator delayAnim() {
		yield return new WaitForSeconds(1);
		sideArrow.GetComponent<BoxCollider>().enabled = true;
		sideMenuMove();
	}

	public void sideAnimBwdEnded() {
		sideMenu.delay = 0;
		sideArrow.delay = 0;
		sideMenu.callWhenFinished = string.Empty;
		sideMenu.eventReceiver = null;
	}
	#endregion


	#region Gameplay end
	public void EndGame() {
		// Only the time animation starts here. Each animator's finish call starts the next one
		// (EndTimeAnim, then EndCrystalAnim, then EndLetterAnim), so the counters play in
		// sequence.
		EndScreenUI.SetActive(true);
		GameHUD.SetActive(false);

		EndScreenTime.text = "0:00:00";
		EndScreenCrystal.text = "0/5";
		EndScreenLetters.text = "0/3";

		TimerAnimator timerA = EndScreenTime.gameObject.AddComponent<TimerAnimator>();
		timerA.Init(.5f, GameManager.instance.getTime());
		timerA.AddFinishCall(gameObject,"EndTimeAnim");

		EscapeGameManager.cleanData();
	}

	public void EndTimeAnim() {
		NumberAnimator animCrystal = EndScreenCrystal.gameObject.AddComponent<NumberAnimator>();
		animCrystal.Init(.5f, 0, GameManager.instance.getCrystals(), "/5");
		animCrystal.AddFinishCall(gameObject,"EndCrystalAnim");
		animCrystal.Play();
	}

	public void EndCrystalAnim() {
		NumberAnimator animLetter = EndScreenLetters.gameObject.AddComponent<NumberAnimator>();
		animLetter.Init(.5f, 0, GameManager.instance.getLetters(), "/3");
		animLetter.AddFinishCall(gameObject,"EndLetterAnim");
		animLetter.Play();
	}

	public void EndLetterAnim() {
		// The magnifier and its button appear only if at least one letter was found.
		EndScreenGlass.SetActive(GameManager.instance.getLetters() != 0);
		GlassBtn.SetActive(EndScreenGlass.activeSelf);
	}
	#endregion

	#region Letter screens
	public void UpdateLetter() {
		int nb = GameManager.instance.getLetters();
		letterQtyLabel.text = nb+"/"+maxLetters;

		// Each count reveals that many parts, for example 2 shows parts one and two. Counts of 0
		// or above 3 leave the parts unchanged.
		switch(nb) {
		case 1:
			letterPart1.SetActive(true);
			letterPart2.SetActive(false);
			letterPart3.SetActive(false);
			break;
		case 2:
			letterPart1.SetActive(true);
			letterPart2.SetActive(true);
			letterPart3.SetActive(false);
			break;
		case 3:
			letterPart1.SetActive(true);
			letterPart2.SetActive(true);
			letterPart3.SetActive(true);
			break;
		}

	}

	public void SetLetterText(int id) {
		letterText.text = DataManager.GetInstance().getLocalizationManager().GetDBText("chapter", "letter_text", id);
		letterTextp2.text = DataManager.GetInstance().getLocalizationManager().GetDBText("chapter", "letter_text_p2", id);
		letterTextp3.text = DataManager.GetInstance().getLocalizationManager().GetDBText("chapter", "letter_text_p3", id);
	}

	public void ReadLetter() {
		if (GameManager.instance.getLetters() != 0) {
			LetterScreen.SetActive(true);
		}
	}

	public void ExitLetter() {
		LetterScreen.SetActive(false);
	}
	#endregion

	public void BackToMainMenu() {
        // The scene loads only when blackFade finishes and calls LoadMainMenu. Progress is saved
        // only while the game HUD is showing, so leaving from the end screen saves nothing.
        IETypeClickable.setClickPermission(true);
		soundFade.enabled = true;
		soundFade.desactivate();
		blackFade.from = 0f;
		blackFade.to = 1f;
		blackFade.eventReceiver = gameObject;
		blackFade.callWhenFinished = "LoadMainMenu";
		blackFade.ResetToBeginning();
		blackFade.Play(true);

		if (GameHUD.activeSelf) {
			GameManager.instance.saveData();
		}
	}

	public void LoadMainMenu() {
        Application.LoadLevel("ChapterMenu");
	}

	public void PromptBackToMainMenu() {
		// Scene input and clickable elements stay blocked while the prompt is open. ExitPrompt
		// undoes both.
		InputManager.enable(false);
        IETypeClickable.setClickPermission(false);
		PromptExit.SetActive(true);
	}

	public void ExitPrompt () {
		InputManager.enable(true);
        IETypeClickable.setClickPermission(true);
		PromptExit.SetActive(false);
	}

	public void displayHelp() {
		InputManager.enable(false);
        IETypeClickable.setClickPermission(false);
		popupHelp.SetActive(true);
	}

	public void closeHelp() {
		InputManager.enable(true);
        IETypeClickable.setClickPermission(true);
		popupHelp.SetActive(false);
	}

	public void displayTuto() {
		// Input is left as it is here. closeTuto re-enables input and clicks.
		popupTuto.SetActive(true);
		popupHelp.SetActive(false);
	}

    public void closeTuto() {
        InputManager.enable(true);
        IETypeClickable.setClickPermission(true);
        popupTuto.SetActive(false);
    }

    public void openWalkthrough() {
        Application.OpenURL(GameManager.instance.chapData.urlWalkthrough);
    }
}
