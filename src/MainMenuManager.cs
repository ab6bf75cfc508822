/*
 * Drives a chapter's main menu: options, reset, sound toggle, language, help and credits overlays,
 * and starting the game. Awake sets the flag sprite and the new-game label, and Start titles and
 * skins the menu from the current chapter's ChapterData. Starting a game goes through a one-time
 * help screen: the first press saves a FirstTime flag and shows help, and leaving help then
 * continues the start. Help and credits fade with TweenAlpha, and endFadeHelp and endFadeCredits
 * deactivate their panel only when its alpha has reached zero.
 */
using UnityEngine;
using System.Collections;

public class MainMenuManager : MonoBehaviour {

	public GameObject OptionPanel;
	public GameObject resetConfirmationPanel;
	public UISprite SoundBtn;
	public GameObject blackFade;
	public GameObject blackFadeIn;

	public UISprite flagBtn;
	public UILabel ngLabel;
	private ArrayList labels;

	public GameObject creditsUI;

	public UILabel chapterCredit;
	public UISprite background;

	public GameObject helpUI;
	public SoundFade sound;
	public string urlFbLink;

	private bool firstTimeHelp = false;

	public void Awake()
	{
		firstTimeHelp = false;	
		flagBtn.spriteName = DataManager.GetInstance().getCurrentLang().flagTextureName;
		updateNGBtn();
	}

	void Start()
	{
		// idChapter picks both the title and the asset at Resources/GameData/Chapter/Chapter_<id>;
		// for example, id 2 gives "Chapter 2" and loads Chapter_2.
		chapterCredit.text = "Chapter " + EscapeGameManager.instance.idChapter;
		ChapterData chapterData = Resources.Load<ChapterData>("GameData/Chapter/Chapter_" + EscapeGameManager.instance.idChapter);
		background.spriteName = chapterData.idSprite;
	}

	public void updateNGBtn()
	{
		UILabelSetter labelSetter = ngLabel.GetComponent<UILabelSetter>();
			// A saved chapter<id>IE key switches the button to the text-text_lc-13 label key;
			// without that key, text-text_lc-1 is used.
			if (ES2.Exists ("chapter"+EscapeGameManager.instance.idChapter+"IE")) {
			labelSetter.key = "text-text_lc-13";
			labelSetter.UpdateLabel();
			} else {
			labelSetter.key = "text-text_lc-1";
			labelSetter.UpdateLabel();
				}
	}
		
	#region Menu Button
	
	public void NewGameClicked()
	{
		// Once the saved flag exists or help was shown this session, this only fades to black and
		// fades out the menu audio; it loads no scene itself.
		if(ES2.Exists("FirstTime") || firstTimeHelp)
		{
			blackFade.SetActive(true);
			sound.enabled = true;
			sound.desactivate();
			sound.duration = 1;
			SoundManager.instance.playSound("venueChange");
		}
		else
		{
			firstTimeHelp = true;
			ES2.Save(true, "FirstTime");
			DisplayHelp();
		}
	}

	public void NewGame()
	{
		Application.LoadLevel("Game");
	}

	public void OnOptions()
	{
		OptionPanel.SetActive(true);
	}

	public void ExitOptions()
	{
		OptionPanel.SetActive(false);
	}
	
	public void PopupReset()
	{
		resetConfirmationPanel.SetActive(true);
	}
	
	public void Reset()
	{
		EscapeGameManager.cleanData ();
		updateNGBtn();

		resetConfirmationPanel.SetActive(false);
	}

	public void ExitPopup()
	{
		resetConfirmationPanel.SetActive(false);
	}
	
	public void SwitchSound()
	{
		// 1 - volume flips 1 to 0 and 0 to 1; the saved flag is whether the result is non-zero,
		// and the sprite gets the Off suffix when it is zero.
		AudioListener.volume = 1-AudioListener.volume;
		DataManager.GetInstance().saveSound(AudioListener.volume != 0);
		SoundBtn.spriteName = "[TEX]-[GUI]-SoundButton" +(AudioListener.volume==0 ? "Off" : string.Empty);
	}
	
	public void DisplayHelp()
	{
		helpUI.SetActive(true);
		TweenAlpha tween = helpUI.GetComponent<TweenAlpha>();
		tween.enabled = true;
		tween.PlayForward();
	}
	
	public void ExitHelp()
	{
		// On the first visit, closing help re-enters NewGameClicked, which now finds firstTimeHelp
		// set and takes the fade path.
		if(firstTimeHelp)
		{
			NewGameClicked();
		}
		else
		{
			TweenAlpha tween = helpUI.GetComponent<TweenAlpha>();
			tween.enabled = true;
			tween.PlayReverse();		
		}
	}

	public void Credits()
	{
		creditsUI.SetActive(true);
		TweenAlpha tween = creditsUI.GetComponent<TweenAlpha>();
		tween.enabled = true;
		tween.PlayForward();
	}

	public void ExitCredits()
	{
		TweenAlpha tween = creditsUI.GetComponent<TweenAlpha>();
		tween.enabled = true;
		tween.PlayReverse();
	}

	public void switchLanguage()
	{
		updateNGBtn();
		DataManager.GetInstance().OnChangeLanguage();
		flagBtn.spriteName = DataManager.GetInstance().getCurrentLang().flagTextureName;
		// BroadcastMessage calls UpdateLabel on this object and all its children, so their text
		// follows the newly chosen language.
		BroadcastMessage("UpdateLabel");
	}

	public void endFadeCredits()
	{
		if(creditsUI.GetComponent<UIPanel>().alpha == 0)
			creditsUI.SetActive(false);
	}

	public void endFadeHelp()
	{
		if(helpUI.GetComponent<UIPanel>().alpha == 0)
			helpUI.SetActive(false);
	}
	
	public void blackFadeIndone()
	{
		Destroy(blackFadeIn);
	}

	public void goFB()
	{
		Application.OpenURL(urlFbLink);
	}

	public void home()
	{
		Application.LoadLevel("MainMenu");
	}
	#endregion
}
