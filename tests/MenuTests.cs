/*
 * Drives the menus as the player does, through the intro videos, the loading screen, the main menu
 * with its store buttons, the chapter menu with its options, and the credits. Each test reads the
 * outcome from the loaded scene name, label texts, sprite names, keys saved through ES2 and the
 * lines the host reports. Timing rests on Host.Wait, so the waited seconds decide which stage of a
 * fade, video or scroll an assertion sees. Each test starts on the empty save folder GameTest
 * provides, so a saved key exists only if the test or the code under test wrote it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void TextsComeFromTheCurrentLanguageAndSwitchingRelabelsEveryLabel()
	{
		ToChapterMenu();
		LocalizationManager texts = DataManager.GetInstance().getLocalizationManager();
		// With nothing saved the texts come from the French tables.
		Assert.Equal("Une vieille photo de la maison.", texts.GetDBText("item", "dialog_help", 5));
		// A key missing from the table returns a placeholder string instead of failing.
		Assert.Equal("menu-missing_lc-7", texts.GetDBText("menu", "missing", 7));
		Assert.Equal("Crédits", Text("CreditsLabel"));

		// Labels already on screen are rewritten in English without reloading the scene.
		Send("MainMenuManager", "switchLanguage");
		Assert.Equal("New game", Text("NewGameLabel"));
		Assert.Equal("Credits", Text("CreditsLabel"));
		Assert.Equal("Help", Text("HelpLabel"));
		Assert.Equal("flag_en", Find("FlagButton").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void TheIntroPlaysEachVideoWithItsClipInTurnThenLoadsTheMainMenu()
	{
		Boot();
		VideoVisualizer video = Find("VideoVisualizer").GetComponent<VideoVisualizer>();
		// Two one-second videos, B and C, each with its own clip, are appended after the built-in
		// intro video. After 4.5 seconds C has been reported but the scene is still Intro, and one
		// more second loads MainMenu.
		video.videosToPlay = video.videosToPlay.Concat(new[] { "B", "C" }.Select(n => new MovieTexture { name = n, duration = 1 })).ToArray();
		video.audioClipsToPlay = video.audioClipsToPlay.Concat(new[] { new AudioClip(), new AudioClip() }).ToArray();
		Host.Wait(4.5f);
		Assert.True(Reported("video IntroVideo"));
		Assert.True(Reported("music Intro"));
		Assert.True(Reported("video C"));
		Assert.Equal("Intro", Application.loadedLevelName);
		Host.Wait(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void AKeyDuringTheLastVideoLoadsTheMainMenuAtOnce()
	{
		Boot();
		// One frame starts the intro, and the key then loads the main menu within the same step,
		// with no wait.
		Host.Frame();
		Host.Key();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheLoadingScreenFadesInLoadsTheLevelFadesOutAndTheVolumeFollowsTheSoundSetting()
	{
		Boot();
		// Sound is saved off, yet the volume stays at 1 while the screen covers the load and only
		// drops to 0 once it has faded out.
		DataManager.GetInstance().saveSound(false);
		DataManager.GetInstance().LoadScene("MainMenu");
		UISprite screen = Find("LoadingScreen").GetComponent<UISprite>();
		// At 0.75 s the fade-in is about halfway and Intro is still loaded. By 1.75 s MainMenu is
		// loaded under an opaque screen, and 3 s later the screen is clear.
		Host.Wait(0.75f);
		Assert.InRange(screen.alpha, 0.3f, 0.7f);
		Assert.Equal("Intro", Application.loadedLevelName);
		Host.Wait(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1, screen.alpha);
		Assert.Equal(1, AudioListener.volume);
		Host.Wait(3);
		Assert.Equal(0, screen.alpha);
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void ALoadingScreenAlreadyInTheSceneIsTheOneThatLoads()
	{
		// Intro gets a second loading screen before LoadScene runs, and the load must still reach
		// MainMenu.
		Host.Boot(Scenes.Names, name =>
		{
			Scenes.Build(name);
			if (name == "Intro") Object.Instantiate(((DataManager)Object.FindObjectOfType(typeof(DataManager))).splashScreenPrefab);
		});
		DataManager.GetInstance().LoadScene("MainMenu");
		Host.Wait(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheLoadingScreenLoadsNothingWithoutASceneName()
	{
		Boot();
		Host.Wait(1);
		((LoadingManager)Object.FindObjectOfType(typeof(LoadingManager))).LoadScene(string.Empty);
		Host.Wait(2);
		// An empty scene name logs this error and leaves Intro loaded.
		Assert.Contains("Can't find a scene to load...", Host.Errors);
		Assert.Equal("Intro", Application.loadedLevelName);
	}

	[Fact]
	public void ALockedChapterAsksTheStoreWhichAnswersUnpaidSoItStaysLocked()
	{
		Boot();
		Host.Wait(4);
		// Nothing is marked paid, so neither the click nor Restore saves Chapter2_IAP, and the
		// Locked child stays shown.
		Send("Chapter2", "clicked");
		Send("MainMenuBundleManager", "Restore");
		Host.Wait(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.False(ES2.Exists("Chapter2_IAP"));
		Assert.True(Child("Chapter2", "Locked").activeSelf);
	}

	[Fact]
	public void APaidChapterUnlocksAndIsSavedRestoreAndTheBundleUnlockTheRestAndTheBundleButtonHides()
	{
		Boot();
		Host.Wait(4);
		string[] products = InAppManager.instance.iosProductIds;
		// By the outcomes below, product 1 unlocks chapter 2, product 2 chapter 3 through Restore,
		// and product 0 is the bundle that unlocks chapter 4 and removes BundleButton.
		Billing.Store.MarkPaid(products[1]);
		Send("Chapter2", "clicked");
		Assert.True(ES2.Exists("Chapter2_IAP"));
		Assert.True(Child("Chapter2", "Available").activeSelf);
		Assert.True(Find("BundleButton") != null);

		Billing.Store.MarkPaid(products[2]);
		Send("MainMenuBundleManager", "Restore");
		Assert.True(ES2.Exists("Chapter3_IAP"));
		Assert.False(ES2.Exists("Chapter4_IAP"));
		Billing.Store.MarkPaid(products[0]);
		Send("MainMenuBundleManager", "BuyBundle");
		Assert.True(Child("Chapter4", "Available").activeSelf);
		Assert.Null(Find("BundleButton"));

		// Booting again shows that the unlocks persist through the saved keys alone.
		Boot();
		Host.Wait(4);
		Assert.True(Child("Chapter3", "Available").activeSelf);
		Send("Chapter3", "clicked");
		Host.Wait(2);
		Assert.Equal("ChapterMenu", Application.loadedLevelName);
		Assert.Equal("Chapter 3", Text("ChapterCredit"));
	}

	[Fact]
	public void TheChapterMenuShowsHelpOnTheFirstStartThenPlays()
	{
		ToChapterMenu();
		Assert.Equal("Chapter 1", Text("ChapterCredit"));
		Assert.Equal("Chapter_1_bg", Find("Background").GetComponent<UISprite>().spriteName);
		Assert.Equal("Nouvelle partie", Text("NewGameLabel"));
		// With no FirstTime key, a new game first shows HelpUI and saves FirstTime. Only ExitHelp
		// moves on to Game, 1.5 s later.
		Send("MainMenuManager", "NewGameClicked");
		Assert.True(Find("HelpUI") != null);
		Assert.True(ES2.Exists("FirstTime"));
		Send("MainMenuManager", "ExitHelp");
		Assert.True(Reported("sound venueChange"));
		Host.Wait(1.5f);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void TheChapterMenuOptionsResetSoundHelpLinkAndHome()
	{
		// A saved chapter1IE entry turns the label into Continuer, and Reset deletes it, so the
		// label goes back.
		ES2.Save("1-USED-0-", "chapter1IE");
		ToChapterMenu();
		Assert.Equal("Continuer", Text("NewGameLabel"));
		Send("MainMenuManager", "OnOptions");
		Assert.Equal("Options", Text("OptionsLabel"));
		Send("MainMenuManager", "ExitOptions");
		Assert.Null(Find("OptionPanel"));

		// ExitPopup cancels the popup and the save stays.
		Send("MainMenuManager", "PopupReset");
		Send("MainMenuManager", "ExitPopup");
		Assert.True(ES2.Exists("chapter1IE"));
		Send("MainMenuManager", "PopupReset");
		Send("MainMenuManager", "Reset");
		Assert.False(ES2.Exists("chapter1IE"));
		Assert.Equal("Nouvelle partie", Text("NewGameLabel"));
		Assert.Null(Find("ResetConfirmation"));

		// Muting takes effect at once, swaps the button sprite and is saved under the soundOn tag
		// of saves.txt.
		Send("MainMenuManager", "SwitchSound");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("[TEX]-[GUI]-SoundButtonOff", Find("SoundButton").GetComponent<UISprite>().spriteName);
		Assert.False(DataManager.GetInstance().IsSoundOn());
		Assert.False(ES2.Load<bool>(DataManager.es2Settings.pcDataPath + "/saves.txt?tag=soundOn"));

		Send("MainMenuManager", "DisplayHelp");
		Host.Wait(1.5f);
		Send("MainMenuManager", "ExitHelp");
		Host.Wait(1.5f);
		Assert.Null(Find("HelpUI"));

		// The link opened is the one stored in ProjectStaticData.
		Send("MainMenuManager", "goFB");
		Assert.True(Reported("url " + Resources.Load<ProjectStaticData>("ProjectStaticData").facebookLink));
		Send("MainMenuManager", "home");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheCreditsScrollThenGoBackToTheChapterMenuThroughTheLoadingScreen()
	{
		ToChapterMenu();
		Send("MainMenuManager", "Credits");
		Transform content = Find("CreditsContent").transform;
		// At 17 s the content is near 0, and it stops at 400 by 33 s. After 3.5 s more the credits
		// have reloaded ChapterMenu, its second load after the one in ToChapterMenu.
		Host.Wait(17);
		Assert.InRange(content.localPosition.y, -100, 100);
		Host.Wait(16);
		Assert.Equal(400, content.localPosition.y);
		Host.Wait(3.5f);
		Assert.Equal(2, Host.Reports.Count(r => r == "level ChapterMenu"));
	}

	[Fact]
	public void AKeyLeavesTheCreditsOnlyAfterTheWait()
	{
		ToChapterMenu();
		Send("MainMenuManager", "Credits");
		// A key at 4 s is ignored, but a key at 7.5 s leaves, so the wait ends somewhere between
		// the two.
		Host.Wait(4);
		Host.Key();
		Host.Wait(3.5f);
		Assert.Equal(1, Host.Reports.Count(r => r == "level ChapterMenu"));
		Host.Key();
		Host.Wait(3.5f);
		Assert.Equal(2, Host.Reports.Count(r => r == "level ChapterMenu"));
	}

	/// <summary>
	/// Single throws when a parent has no child with the name or more than one, so the assertion
	/// fails on such a layout.
	/// </summary>
	static GameObject Child(string parent, string name) { return Host.Children(Find(parent)).Single(c => c.name == name); }
}
