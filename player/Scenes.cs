// The scenes that the scripts load, built in code with the objects and inspector values that the
// scripts read. UI objects sit far from the game view, as NGUI's UI root does.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Order matters: Boot loads the first name, and OnLevelWasLoaded receives a scene's index in
	/// this array (Intro 0, MainMenu 1, ChapterMenu 2, Game 3).
	/// </summary>
	public static readonly string[] Names = { "Intro", "MainMenu", "ChapterMenu", "Game" };
	/// <summary>
	/// Each id is loaded from Resources at Sounds/ plus the id, and is registered under the same id
	/// in every scene's SoundManager.
	/// </summary>
	static readonly string[] sounds = { "click", "item", "crystal", "letter", "goodCombination", "wrong", "venueChange", "victoryAchieved" };

	/// <summary>
	/// Host calls this while loading a level; a name not listed builds nothing, leaving only the
	/// objects kept from the last scene.
	/// </summary>
	public static void Build(string name)
	{
		switch (name)
		{
			case "Intro": Intro(); break;
			case "MainMenu": MainMenu(); break;
			case "ChapterMenu": ChapterMenu(); break;
			case "Game": Game(); break;
		}
	}

	static void Intro()
	{
		GameObject splash = new GameObject("LoadingManager");
		LoadingManager loader = splash.AddComponent<LoadingManager>();
		// The loading screen sprite starts at alpha 0 and carries a 0-to-1 fade that stays
		// disabled until a script plays it.
		loader.loadingScreen = Sprite("LoadingScreen", splash, "black", 0).gameObject;
		loader.uiTweener = Fade(loader.loadingScreen, 0, 1, null, null);
		// Marked only after its children exist, since MakeAsset walks the children present then;
		// the components added above were queued while building, and LoadNow skips those on
		// assets, so none of them wakes or updates.
		Host.MakeAsset(splash);

		GameObject data = new GameObject("DataManager");
		data.AddComponent<DataManager>().splashScreenPrefab = splash;
		data.AddComponent<LocalizationManager>();
		data.AddComponent<PlayerDataManager>();
		data.AddComponent<InAppManager>();
		new GameObject("EscapeGameManager").AddComponent<EscapeGameManager>().idChapter = 1;

		GameObject music = Child("MusicController", new GameObject("Music"));
		music.AddComponent<AudioSource>();
		music.AddComponent<MusicController>().clipAudios = new[] { new ClipAudio { id = "Theme01_Loop", audioClips = new[] { Clip("Music/Theme01_Loop") } } };

		VideoVisualizer video = new GameObject("VideoVisualizer").AddComponent<VideoVisualizer>();
		video.standAloneComponent = true;
		video.sceneToLoad = "MainMenu";
		video.videosToPlay = new[] { new MovieTexture { name = "IntroVideo", duration = 3 } };
		video.audioClipsToPlay = new[] { Clip("Music/Intro") };
	}

	static void MainMenu()
	{
		GameObject menu = new GameObject("MainMenuBundleManager");
		MainMenuBundleManager bundle = menu.AddComponent<MainMenuBundleManager>();
		// BlackFadeIn starts shown at alpha 1, fades to 0 and then sends blackFadeIndone to the
		// menu object; BlackFade starts hidden and, once shown, fades to 1 and sends NewGame.
		bundle.blackFadeIn = BlackFade("BlackFadeIn", menu, 1, 0, "blackFadeIndone", true);
		bundle.blackFade = BlackFade("BlackFade", menu, 0, 1, "NewGame", false);
		bundle.sound = MenuSound(menu);
		bundle.bundleBtn = Sprite("BundleButton", menu, "bundle", 1).gameObject;
		// Three slots for chapters 2 to 4: chapter i goes to index i - 2, so chapter 3 lands at
		// index 1, and chapter 1 stays out of the array.
		bundle.chapterBtns = new BundleLockedBtn[3];
		for (int i = 1; i <= 4; i++)
		{
			BundleLockedBtn btn = Child("Chapter" + i, menu).AddComponent<BundleLockedBtn>();
			btn.idChapter = i;
			btn.defaultUnlock = i == 1;
			// Chapter 1 is free, with an empty product id; chapter i reads product i - 1, so
			// InAppManager.instance must be set when this scene is built, and of these scenes only
			// Intro adds an InAppManager.
			btn.idInApp = i == 1 ? string.Empty : InAppManager.instance.iosProductIds[i - 1];
			btn.availableSprite = Sprite("Available", btn.gameObject, "Chapter_" + i + "_logo", 1).gameObject;
			btn.lockedSprite = Sprite("Locked", btn.gameObject, "lock", 1).gameObject;
			// Hidden while building, so no OnDisable runs: Host skips activation calls until the
			// scene is built.
			btn.lockedSprite.SetActive(false);
			btn.menu = bundle;
			if (i > 1) bundle.chapterBtns[i - 2] = btn;
		}
		Sounds();
		new GameObject("Quit").AddComponent<QuitButton>();
	}

	static void ChapterMenu()
	{
		GameObject menu = new GameObject("MainMenuManager");
		menu.transform.localPosition = new Vector3(1000, 0, 0);
		MainMenuManager manager = menu.AddComponent<MainMenuManager>();
		manager.OptionPanel = Child("OptionPanel", menu);
		manager.OptionPanel.SetActive(false);
		manager.resetConfirmationPanel = Child("ResetConfirmation", menu);
		manager.resetConfirmationPanel.SetActive(false);
		manager.SoundBtn = Sprite("SoundButton", menu, "[TEX]-[GUI]-SoundButton", 1);
		manager.blackFade = BlackFade("BlackFade", menu, 0, 1, "NewGame", false);
		manager.blackFadeIn = BlackFade("BlackFadeIn", menu, 1, 0, "blackFadeIndone", true);
		manager.flagBtn = Sprite("FlagButton", menu, string.Empty, 1);
		manager.ngLabel = Label("NewGameLabel", menu, "text-text_lc-1");
		Label("OptionsLabel", manager.OptionPanel, "text-text_lc-2");
		Label("CreditsLabel", menu, "text-text_lc-3");
		Label("HelpLabel", menu, "text-text_lc-4");
		manager.chapterCredit = Label("ChapterCredit", menu, null);
		manager.background = Sprite("Background", menu, string.Empty, 1);
		// The help and credits panels start hidden at alpha 0; their 0-to-1 fade, once a script
		// plays it, sends endFadeHelp or endFadeCredits to the menu object when it finishes.
		manager.helpUI = Panel("HelpUI", menu, "endFadeHelp");
		manager.creditsUI = Panel("CreditsUI", menu, "endFadeCredits");
		CreditsManager credits = manager.creditsUI.AddComponent<CreditsManager>();
		credits.creditsContent = Child("CreditsContent", manager.creditsUI);
		// The credits content starts 400 units below its panel, and yToReach is 400, a travel of
		// 800 units.
		credits.creditsContent.transform.localPosition = new Vector3(0, -400, 0);
		credits.yToReach = 400;
		manager.sound = MenuSound(menu);
		manager.urlFbLink = Resources.Load<ProjectStaticData>("ProjectStaticData").facebookLink;
		Sounds();
	}

	static void Game()
	{
		// This is Camera.main, which turns clicks into world points and colliders into screen
		// rectangles; its x and y are 0, so world (0,0) is the centre of the screen.
		new GameObject("Main Camera").AddComponent<Camera>().transform.localPosition = new Vector3(0, 0, -10);
		GameObject game = new GameObject("GameManager");
		GameManager manager = game.AddComponent<GameManager>();
		game.AddComponent<Stretch>();
		manager.musicBg = Child("MusicBg", game).AddComponent<AudioSource>();
		manager.musicBg.loop = true;

		GameObject root = new GameObject("UI Root");
		// At 0.01 scale a 64-unit button spans 0.64 world units; with orthographic size 2.88 and a
		// height of 576, a world unit is 100 pixels, so the button shows 64 pixels wide, centred
		// near x 100512, far right of the 1024-pixel screen.
		root.transform.localPosition = new Vector3(1000, 0, 0);
		root.transform.localScale = new Vector3(0.01f, 0.01f, 1);
		HUDManager hud = Child("HUD", root).AddComponent<HUDManager>();
		GameObject hudGo = hud.gameObject;
		hud.GameHUD = Child("GameHUD", hudGo);
		GameObject side = Child("SideMenu", hud.GameHUD);
		// The side menu slides from the zero position to x -200, and its arrow turns from 0 to 180
		// degrees about z.
		hud.sideMenu = Tween<TweenPosition>(side);
		hud.sideMenu.to = new Vector3(-200, 0, 0);
		hud.sideArrow = Tween<TweenRotation>(Child("SideArrow", side));
		hud.sideArrow.to = new Vector3(0, 0, 180);
		hud.sideArrow.gameObject.AddComponent<BoxCollider>().size = new Vector3(64, 64, 1);
		hud.maxCrystals = 5;
		hud.crystalQtyLabel = Label("CrystalQty", side, null);
		hud.maxLetters = 3;
		hud.letterQtyLabel = Label("LetterQty", side, null);
		hud.dialLabel = Label("Dialog", hud.GameHUD, null);
		// This fade is kept in no field, so scripts must find it on the label's object.
		Fade(hud.dialLabel.gameObject, 0, 1, null, null);
		hud.darkBg = Fade(Sprite("DarkBg", hudGo, "black", 0).gameObject, 0, 1, null, null);
		// Half a second, which is 16 frames at Host's 1/32-second step, against the default of one
		// second.
		hud.darkBg.duration = 0.5f;
		hud.rightVenueBtn = Button("RightArrow", hud.GameHUD);
		hud.leftVenueBtn = Button("LeftArrow", hud.GameHUD);
		hud.zoomCross = Button("ZoomCross", hudGo);
		hud.backBtn = Button("BackButton", hud.GameHUD);
		hud.EndScreenUI = Child("EndScreen", hudGo);
		hud.EndScreenTime = Label("EndTime", hud.EndScreenUI, null);
		hud.EndScreenCrystal = Label("EndCrystals", hud.EndScreenUI, null);
		hud.EndScreenLetters = Label("EndLetters", hud.EndScreenUI, null);
		hud.EndScreenGlass = Child("EndGlass", hud.EndScreenUI);
		hud.GlassBtn = Button("GlassButton", hud.EndScreenUI);
		hud.EndScreenGlass.SetActive(false);
		hud.GlassBtn.SetActive(false);
		hud.PromptExit = Child("PromptExit", hudGo);
		hud.PromptExit.SetActive(false);
		hud.LetterScreen = Child("LetterScreen", hudGo);
		hud.LetterScreen.SetActive(false);
		// Each assignment inside the call stores the part object, and the label is made as a child
		// of that part.
		hud.letterText = Label("LetterText", hud.letterPart1 = Child("LetterPart1", hud.LetterScreen), null);
		hud.letterTextp2 = Label("LetterText2", hud.letterPart2 = Child("LetterPart2", hud.LetterScreen), null);
		hud.letterTextp3 = Label("LetterText3", hud.letterPart3 = Child("LetterPart3", hud.LetterScreen), null);
		hud.letterPart1.SetActive(false);
		hud.letterPart2.SetActive(false);
		hud.letterPart3.SetActive(false);
		hud.blackFade = Fade(Sprite("BlackFade", hudGo, "black", 0).gameObject, 0, 1, null, null);
		hud.soundFade = MenuSound(hudGo);
		hud.popupHelp = Child("PopupHelp", hudGo);
		hud.popupHelp.SetActive(false);
		hud.popupTuto = Child("PopupTuto", hudGo);
		hud.popupTuto.SetActive(false);

		GameObject inventory = Child("Inventory", hud.GameHUD);
		InventoryManager items = inventory.AddComponent<InventoryManager>();
		inventory.AddComponent<UIPanel>().width = 480;
		GameObject container = Child("Container", inventory);
		Tween<TweenPosition>(container);
		// The slot is a template: its collider is off, its fade runs from 1 to 0 when played, and
		// it stays a live object under Container rather than becoming an asset.
		GameObject slot = Button("Slot", container);
		slot.GetComponent<UISprite>().spriteName = "[TEX]-[ICO]-EmptyBox";
		slot.GetComponent<BoxCollider>().enabled = false;
		slot.AddComponent<HUDItem>().qtyLabel = Label("Qty", slot, null);
		Fade(slot, 1, 0, null, null);
		items.prefabHUDItem = slot;
		items.placeholder = Child("Placeholder", container);
		items.placeholder.transform.localPosition = new Vector3(-192, -250, 0);
		items.itemPixelOffset = 96;
		items.rightArrow = Button("InventoryRight", inventory);
		items.leftArrow = Button("InventoryLeft", inventory);
		items.selector = Sprite("Selector", container, "selector", 1).gameObject;
		items.selector.SetActive(false);

		new GameObject("InputManager").AddComponent<InputManager>();
		Sounds();
		new GameObject("AchievmentManager").AddComponent<AchievmentManager>();
		GameObject fps = new GameObject("HUDFPS");
		fps.AddComponent<GUIText>();
		fps.AddComponent<HUDFPS>();
		game.AddComponent<EscapeDataManager>();
	}

	/// <summary>
	/// Every scene that calls this gets its own SoundManager, holding every id in sounds, with
	/// maxSound set to 1.
	/// </summary>
	static void Sounds()
	{
		SoundManager manager = new GameObject("SoundManager").AddComponent<SoundManager>();
		manager.maxSound = 1;
		manager.enabled = true;
		manager.soundDatas = new SoundData[sounds.Length];
		for (int i = 0; i < sounds.Length; i++) manager.soundDatas[i] = new SoundData { id = sounds[i], sound = Clip("Sounds/" + sounds[i]) };
	}

	static AudioClip Clip(string path) { return Resources.Load<AudioClip>(path); }

	static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>
	/// A label with a key gets a UILabelSetter holding that key; a null key, as for ChapterCredit,
	/// adds none and leaves the text to scripts.
	/// </summary>
	static UILabel Label(string name, GameObject parent, string key)
	{
		UILabel label = Child(name, parent).AddComponent<UILabel>();
		if (key != null) label.gameObject.AddComponent<UILabelSetter>().key = key;
		return label;
	}

	static UISprite Sprite(string name, GameObject parent, string sprite, float alpha)
	{
		UISprite widget = Child(name, parent).AddComponent<UISprite>();
		widget.spriteName = sprite;
		widget.alpha = alpha;
		return widget;
	}

	/// <summary>
	/// A button is a sprite named after its object, plus a 64 by 64 collider in local units, which
	/// the parents' scales shrink.
	/// </summary>
	static GameObject Button(string name, GameObject parent)
	{
		GameObject button = Sprite(name, parent, name, 1).gameObject;
		button.AddComponent<BoxCollider>().size = new Vector3(64, 64, 1);
		return button;
	}

	// A tween as a scene holds it: set up, waiting for a script to play it.
	static T Tween<T>(GameObject target) where T : UITweener
	{
		T tween = target.AddComponent<T>();
		// Disabled so its Update does not advance it; Play enables it again.
		tween.enabled = false;
		return tween;
	}

	static TweenAlpha Fade(GameObject target, float from, float to, GameObject receiver, string call)
	{
		TweenAlpha tween = Tween<TweenAlpha>(target);
		tween.from = from;
		tween.to = to;
		tween.eventReceiver = receiver;
		tween.callWhenFinished = call;
		return tween;
	}

	// A black screen whose fade plays when it is shown, then calls the menu.
	static GameObject BlackFade(string name, GameObject menu, float from, float to, string call, bool shown)
	{
		GameObject black = Sprite(name, menu, "black", from).gameObject;
		// Enabled now, but Host runs Update only on components of active objects, so a hidden fade
		// waits until its object is shown.
		Fade(black, from, to, menu, call).enabled = true;
		black.SetActive(shown);
		return black;
	}

	static GameObject Panel(string name, GameObject menu, string call)
	{
		GameObject panel = Child(name, menu);
		panel.AddComponent<UIPanel>().alpha = 0;
		Fade(panel, 0, 1, menu, call);
		panel.SetActive(false);
		return panel;
	}

	static SoundFade MenuSound(GameObject parent)
	{
		GameObject music = Child("SoundFade", parent);
		music.AddComponent<AudioSource>();
		SoundFade fade = music.AddComponent<SoundFade>();
		fade.duration = 1;
		fade.playOnAwake = true;
		return fade;
	}
}
