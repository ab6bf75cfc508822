/*
 * Plays chapter 1 in its running scenes and checks the outcome of each mechanism. Each test starts
 * the chapter and drives it by element clicks, item uses, selections, venue arrows, rubbing and
 * messages to named scene objects. It lets simulated time pass with Host.Wait so fades, turns and
 * timers finish before results are read. Results come from element states, inventory slots,
 * counters, label texts, ES2 records and reported sounds, achievements or links. EndTests plays
 * the chapter through to the end screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChapterTests : ChapterTest
{
	[Fact]
	public void TheChapterIsBuiltFromTheDataWithTheStartVenueShownAndTheOthersHidden()
	{
		StartChapter();
		GameManager game = GameManager.instance;
		// Keys are sorted because the assertion compares in order, and dictionary key order is not
		// reliable.
		Assert.Equal(new[] { 1, 2, 3, 4 }, game.venues.Keys.OrderBy(k => k));
		Assert.Equal(20, game.interactiveElements.Count);
		Assert.True(game.venues[1].gameObject.activeSelf);
		Assert.False(game.venues[2].gameObject.activeSelf || game.venues[3].gameObject.activeSelf || game.venues[4].gameObject.activeSelf);
		Assert.NotNull(Element(11).GetComponent<IECloseUp>());
		Assert.NotNull(Element(12).GetComponent<IEItem>());
		Assert.NotNull(Element(14).GetComponent<IESound>());
		Assert.NotNull(Element(15).GetComponent<IETriggerStuff>());
		Assert.NotNull(Element(21).GetComponent<IESwitchable>());
		Assert.NotNull(Element(22).GetComponent<IESwitchableRotation>());
		Assert.NotNull(Element(23).GetComponent<IETriggered>());
		Assert.NotNull(Element(23).GetComponent<IEDialog>());
		Assert.NotNull(Element(24).GetComponent<IESwitchableControler>());
		Assert.NotNull(Element(31).GetComponent<IESwitchableItem>());
		Assert.NotNull(Element(32).GetComponent<IESwitchableItemValue>());
		Assert.NotNull(Element(35).GetComponent<IETimer>());
		Assert.NotNull(Element(36).GetComponent<IEEnd>());
		Assert.NotNull(Element(37).GetComponent<IETypeRubbable>());
		Assert.NotNull(RubManager.instance);
		Assert.Equal(2, Element(14).datas.Count);
		Assert.Equal(IEStates.HIDDEN, Element(36).state);
		Assert.Equal(IEStates.LOCKED, Element(23).state);
		Assert.Equal("Si tu lis ceci, la maison t'a déjà choisi.", HUDManager.instance.letterText.text);
		AssertNoExceptions();
	}

	[Fact]
	public void LeavingSavesAndComingBackRestoresStatesVenuesCountersTimerAndInventory()
	{
		StartChapter();
		// Items 1 and 2 are picked up, and item 1 spent on element 14 gives item 6 and a crystal.
		Click(12);
		Click(13);
		Use(1, 14);
		OpenCellar();
		Element(31).setTrigger("UNLOCKED");
		// Two seconds give the clock a value that must be exceeded after the return, showing the
		// time was saved and keeps running.
		Host.Wait(2);
		float played = GameManager.instance.calculateCurrentTime();
		Send("HUD", "BackToMainMenu");
		Host.Wait(1.5f);
		Assert.Equal("ChapterMenu", Application.loadedLevelName);
		// A game left unfinished makes the button read "Continuer"; after a win the end test
		// expects "Nouvelle partie".
		Assert.Equal("Continuer", Text("NewGameLabel"));

		Send("MainMenuManager", "NewGameClicked");
		Host.Wait(1.5f);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(IEStates.USED, Element(12).state);
		Assert.Equal(IEStates.USED, Element(15).state);
		Assert.Equal(IEStates.UNLOCKED, Element(31).state);
		Assert.True(GameManager.instance.venues[3].checkAvailability());
		Assert.Equal(2, GameManager.instance.getCrystals());
		Assert.Equal("2/5", Text("CrystalQty"));
		Assert.True(GameManager.instance.calculateCurrentTime() > played);
		// Empty slots carry no item data and are skipped; item 1 was spent, leaving 2 then 6.
		Assert.Equal(new[] { 2, 6 }, InventoryManager.instance.items.Cast<GameObject>().Select(s => s.GetComponent<HUDItem>().data).Where(d => d != null).Select(d => d.id));
		Assert.Contains("UNLOCKED!1", Element(31).save());
		AssertNoExceptions();
	}

	[Fact]
	public void ArrowsFollowTheVenueDataAndTheBlackScreenCoversEachSwitch()
	{
		StartChapter();
		Assert.NotNull(Find("RightArrow"));
		Assert.Null(Find("LeftArrow"));
		Send("HUD", "rightVenue");
		Host.Wait(0.2f);
		// At 0.2 seconds the black screen is mid-fade and venue 1 is still shown, so the switch
		// happens in the dark.
		Assert.InRange(Find("DarkBg").GetComponent<UISprite>().alpha, 0.1f, 0.9f);
		Assert.True(GameManager.instance.venues[1].gameObject.activeSelf);
		// At 0.2 + 1.3 = 1.5 seconds the switch and the fade are over.
		Host.Wait(1.3f);
		Assert.True(GameManager.instance.venues[2].gameObject.activeSelf);
		Assert.False(GameManager.instance.venues[1].gameObject.activeSelf);
		Assert.Null(Find("RightArrow"));
		Go("leftVenue");
		Click(11);
		Host.Wait(1.5f);
		Assert.True(GameManager.instance.venues[4].gameObject.activeSelf);
		Assert.Equal(0, Find("RightArrow").transform.localEulerAngles.z);
		// Go needs no wait after it: the next lines see the switch done and the black screen at 0.
		Go("rightVenue");
		Assert.True(GameManager.instance.venues[1].gameObject.activeSelf);
		Assert.Equal(0, Find("DarkBg").GetComponent<UISprite>().alpha);
	}

	[Fact]
	public void BackFromCloseUpsGoesToTheLastVenueFirst()
	{
		StartChapter();
		// Showing venue 4 twice makes the first back step land on 4 again and the second on venue
		// 1; the third is the plain right step to 2.
		GameManager.instance.displayVenue(4);
		Host.Wait(1.5f);
		GameManager.instance.displayVenue(4);
		Host.Wait(1.5f);
		Go("rightVenue");
		Assert.True(GameManager.instance.venues[4].gameObject.activeSelf);
		Go("rightVenue");
		Assert.True(GameManager.instance.venues[1].gameObject.activeSelf);
		Go("rightVenue");
		Assert.True(GameManager.instance.venues[2].gameObject.activeSelf);
	}

	[Fact]
	public void AClickReachesTheElementThatTakesItAndAWrongClickPlaysItsSound()
	{
		StartChapter();
		Click(14);
		Assert.Equal("Le coffre est fermé à clé.", Text("Dialog"));
		Assert.True(Reported("sound click"));
		Click(12);
		Assert.Equal(IEStates.USED, Element(12).state);
		Assert.NotNull(Slot(1));
		Click(13);
		// Item 2 is wrong for element 14: it plays the wrong sound and stays in slot 2.
		Select(2);
		Click(14);
		Assert.True(Reported("sound wrong"));
		Assert.NotNull(Slot(2));
		// Item 1 is right: it is used up, and element 14 gives item 6 and the first crystal.
		Use(1, 14);
		Assert.Null(Slot(1));
		Assert.NotNull(Slot(6));
		Assert.Equal(1, GameManager.instance.getCrystals());
		Click(11);
		Host.Wait(1.5f);
		Assert.True(GameManager.instance.venues[4].gameObject.activeSelf);
		AssertNoExceptions();
	}

	[Fact]
	public void OfTwoOverlappingElementsTheTopmostTakesTheClick()
	{
		StartChapter();
		// With 12 raised to z 1 and 13 moved onto it, the click must reach 12 alone, so the higher
		// z is on top.
		Element(12).data.position.z = 1;
		Element(13).transform.position = Element(12).transform.position;
		Click(12);
		Assert.NotNull(Slot(1));
		Assert.Null(Slot(2));
	}

	[Fact]
	public void ItemsStackAreUsedOrKeptZoomAndShowTheirHelp()
	{
		StartChapter();
		Click(13);
		Click(11);
		Host.Wait(1.5f);
		// This second item 2 joins the first one's slot as a stack.
		Click(42);
		Assert.Equal("x2", Slot(2).GetComponent<HUDItem>().qtyLabel.text);
		Click(41);
		Assert.Equal("Une vieille photo de la maison.", Text("Dialog"));
		// Element 41 gave item 5 with its help line; selecting the item opens a zoom.
		Select(5);
		Assert.NotNull(Find("ZoomCross"));
		Host.Wait(1.5f);
		Send("HUD", "exitZoom");
		Host.Wait(1.5f);
		Assert.Null(Find("ZoomCross"));

		Select(2);
		Assert.True(InventoryManager.instance.checkSelection(2));
		Select(2);
		Assert.False(InventoryManager.instance.checkSelection(2));
		GameManager.instance.giveItem(3);
		Go("rightVenue");
		Use(3, 14);
		// Item 3 used on element 14 stays in the inventory and earns a letter.
		Assert.NotNull(Slot(3));
		Assert.Equal(1, GameManager.instance.getLetters());
		// A stack of two drops to one, labelled empty rather than x1; a second removal frees the
		// slot.
		InventoryManager.instance.removeItem(Slot(2));
		Assert.Equal(string.Empty, Slot(2).GetComponent<HUDItem>().qtyLabel.text);
		InventoryManager.instance.removeItem(Slot(2));
		Assert.Null(Slot(2));
		AssertNoExceptions();
	}

	[Fact]
	public void ComponentsCombineIntoTheirCompositeAndArrowsScrollAFullRow()
	{
		StartChapter();
		foreach (int item in new[] { 6, 1, 3, 7, 5, 2 }) GameManager.instance.giveItem(item);
		Host.Wait(0.1f);
		Assert.NotNull(Find("InventoryRight"));
		Assert.Null(Find("InventoryLeft"));
		Send("Inventory", "inventoryRight");
		Assert.NotNull(Find("InventoryLeft"));
		// Items 6 and 7, selected in turn, combine into item 8 within a second, and both parts
		// leave the inventory.
		Select(6);
		Select(7);
		Host.Wait(1);
		Assert.NotNull(Slot(8));
		Assert.Null(Slot(6));
		Assert.Null(Slot(7));
		Assert.True(Reported("sound goodCombination"));
		AssertNoExceptions();
	}

	[Fact]
	public void CrystalsAndLettersRaiseCountersRecordsAndTheLetterScreen()
	{
		// A stored record of 3 crystals outlasts this run's 1, while the letter record becomes
		// this run's 2.
		ES2.Save(3, "chapter1maxCrystals");
		StartChapter();
		GameManager.instance.giveItem(4);
		Host.Wait(2.5f);
		Assert.Equal("1/5", Text("CrystalQty"));
		// Item 9 counts as a letter and item 4 as a crystal.
		GameManager.instance.giveItem(9);
		GameManager.instance.giveItem(9);
		Assert.Equal("2/3", Text("LetterQty"));
		Assert.Equal(3, ES2.Load<int>("chapter1maxCrystals"));
		Assert.Equal(2, ES2.Load<int>("chapter1maxLetters"));
		Assert.True(Reported("sound crystal") && Reported("sound letter"));
		Send("HUD", "ReadLetter");
		Assert.NotNull(Find("LetterPart2"));
		Assert.Null(Find("LetterPart3"));
		Send("HUD", "ExitLetter");
		Assert.Null(Find("LetterScreen"));
	}

	[Fact]
	public void PicturesAndAnglesCycleAndTheRightCombinationOpensTheSafe()
	{
		StartChapter();
		Go("rightVenue");
		Click(21);
		Assert.Equal("SP_2", Element(21).GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(IEStates.LOCKED, Element(23).state);
		// The first click on 24 turns element 22 to 90 degrees, and the second completes the
		// combination element 23 waits for; 0.5 seconds let each turn finish.
		Click(24);
		Host.Wait(0.5f);
		Assert.Equal(90, Element(22).transform.localEulerAngles.z);
		Click(24);
		Host.Wait(0.5f);
		Assert.Equal(IEStates.USED, Element(23).state);
		// Once open, the safe locks the parts of its combination and gives item 7.
		Assert.Equal(IEStates.LOCKED, Element(21).state);
		Assert.Equal(IEStates.LOCKED, Element(22).state);
		Assert.NotNull(Slot(7));
		AssertNoExceptions();
	}

	[Fact]
	public void PlacedItemsAndTheirSumUnlockTheirTargetsAndTheTimerFiresAfterItsDelay()
	{
		StartChapter();
		OpenCellar();
		GameManager.instance.giveItem(2);
		GameManager.instance.giveItem(2);
		Use(2, 31);
		Assert.Equal(IEStates.USED, Element(33).state);
		Assert.Equal(IEStates.LOCKED, Element(31).state);
		Assert.Equal(1, GameManager.instance.getLetters());
		Use(2, 32);
		Assert.Equal(IEStates.USED, Element(34).state);
		Assert.Equal(IEStates.UNLOCKED, Element(35).state);
		// Timer 35's delay lies between 1.5 and 2.5 seconds: element 36 is still hidden at the
		// first check and fully shown at the second.
		Host.Wait(1.5f);
		Assert.Equal(IEStates.HIDDEN, Element(36).state);
		Host.Wait(1);
		Assert.Equal(IEStates.UNLOCKED, Element(36).state);
		Assert.Equal(1, Element(36).GetComponent<SpriteRenderer>().color.a);
		AssertNoExceptions();
	}

	[Fact]
	public void TriggeredElementsNeedEveryKeyRightOrTheExactSum()
	{
		StartChapter();
		Go("rightVenue");
		IETriggered safe = Element(23).GetComponent<IETriggered>();
		// Every key must be right: key 21 alone leaves element 23 locked.
		safe.keyValueChanged(21, true);
		Assert.Equal(IEStates.LOCKED, Element(23).state);
		safe.keyValueChanged(22, true);
		Assert.Equal(IEStates.USED, Element(23).state);

		IETriggered clock = Element(34).GetComponent<IETriggered>();
		// Key 32 must give exactly 2; a value of 3 overshoots and leaves element 34 locked.
		clock.keyValueChanged(32, 3);
		Assert.Equal(IEStates.LOCKED, Element(34).state);
		clock.keyValueChanged(32, 2);
		Assert.Equal(IEStates.USED, Element(34).state);
	}

	[Fact]
	public void AnElementWaitsForAllItsTriggers()
	{
		StartChapter();
		// After setTrigger, the first UNLOCKED change leaves element 31 locked, and only the
		// second applies.
		Element(31).setTrigger("UNLOCKED");
		Element(31).changeState("UNLOCKED");
		Assert.Equal(IEStates.LOCKED, Element(31).state);
		Element(31).changeState("UNLOCKED");
		Assert.Equal(IEStates.UNLOCKED, Element(31).state);
	}

	[Fact]
	public void RubbingARubbableElementFiresItButAClickDoesNot()
	{
		StartChapter();
		OpenCellar();
		// A click only gives a hint; rubbing is what reveals element 38.
		Click(37);
		Assert.Equal("Peut-être en le frottant ?", Text("Dialog"));
		Assert.Equal(IEStates.HIDDEN, Element(38).state);
		Rub(37);
		Assert.Equal(IEStates.UNLOCKED, Element(38).state);
		Assert.Equal(1, Element(38).GetComponent<SpriteRenderer>().color.a);
		Click(38);
		Assert.Equal(2, GameManager.instance.getCrystals());
		Assert.Equal(1, GameManager.instance.getLetters());
		AssertNoExceptions();
	}
}

public class EndTests : ChapterTest
{
	// The whole chapter, played by clicks as the README's walkthrough tells it.
	[Fact]
	public void TheChapterIsWonKeptAsRecordsCountedUpClearedAndLeft()
	{
		StartChapter();
		Click(12);
		Click(13);
		Use(1, 14);
		Click(11);
		Host.Wait(1.5f);
		Click(41);
		Click(42);
		Go("rightVenue");
		Go("rightVenue");
		Click(25);
		Click(21);
		Click(24);
		Host.Wait(0.5f);
		Click(24);
		Host.Wait(0.5f);
		Select(6);
		Select(7);
		Host.Wait(1);
		Go("leftVenue");
		Use(8, 15);
		Use(3, 14);
		Go("leftVenue");
		Use(2, 31);
		Use(2, 32);
		Rub(37);
		Click(38);
		Host.Wait(2.5f);
		Click(36);

		Assert.True(Reported("sound victoryAchieved"));
		Assert.True(Reported("achievement chapter1_door 100"));
		Assert.True(Reported("achievement chapter1_end 100"));
		// all_crystals needs the full count in every chapter, as the next test shows, so
		// completing this chapter is not enough.
		Assert.False(Reported("achievement all_crystals 100"));
		Assert.NotNull(Find("EndScreen"));
		Assert.Null(Find("GameHUD"));
		// Four seconds let the end screen count up its figures before they are read.
		Host.Wait(4);
		Assert.Equal(GameManager.instance.timeToString(GameManager.instance.getTime()), Text("EndTime"));
		Assert.Equal("5/5", Text("EndCrystals"));
		Assert.Equal("3/3", Text("EndLetters"));
		Assert.NotNull(Find("GlassButton"));
		Assert.Equal(5, ES2.Load<int>("chapter1maxCrystals"));
		Assert.Equal(3, ES2.Load<int>("chapter1maxLetters"));
		Assert.Equal(Mathf.RoundToInt(GameManager.instance.getTime()), ES2.Load<int>("chapter1bestTime"));
		Assert.False(ES2.Exists("chapter1IE"));

		Send("HUD", "BackToMainMenu");
		Host.Wait(1.5f);
		Assert.Equal("ChapterMenu", Application.loadedLevelName);
		Assert.Equal("Nouvelle partie", Text("NewGameLabel"));
		AssertNoExceptions();
	}

	[Fact]
	public void GlobalAchievementsNeedTheFullCountInEveryChapter()
	{
		foreach (int chapter in new[] { 2, 3, 4 })
		{
			ES2.Save(5, "chapter" + chapter + "maxCrystals");
			ES2.Save(3, "chapter" + chapter + "maxLetters");
		}
		// Chapter 4 drops to 2 of 3 letters, so with chapter 1 completed below, all_crystals is
		// earned and all_letters is not.
		ES2.Save(2, "chapter4maxLetters");
		StartChapter();
		for (int i = 0; i < 5; i++) GameManager.instance.giveItem(4);
		for (int i = 0; i < 3; i++) GameManager.instance.giveItem(9);
		GameManager.instance.finish();
		Assert.True(Reported("achievement all_crystals 100"));
		Assert.False(Reported("achievement all_letters 100"));
		Assert.True(Reported("achievement chapter1_end 100"));
	}

	[Fact]
	public void PopupsBlockInputUntilClosedAndTheWalkthroughOpens()
	{
		StartChapter();
		// While the exit prompt is open, a click on element 12 picks nothing up.
		Send("HUD", "back");
		Assert.NotNull(Find("PromptExit"));
		Click(12);
		Assert.Null(Slot(1));
		Send("HUD", "ExitPrompt");
		Send("HUD", "displayHelp");
		Assert.NotNull(Find("PopupHelp"));
		// The tutorial replaces the help popup and blocks clicks until closeTuto.
		Send("HUD", "displayTuto");
		Assert.Null(Find("PopupHelp"));
		Click(12);
		Assert.Null(Slot(1));
		Send("HUD", "closeTuto");
		Click(12);
		Assert.NotNull(Slot(1));
		Send("HUD", "openWalkthrough");
		Assert.True(Reported("url https://example.com/walkthrough/chapter1"));
	}
}
