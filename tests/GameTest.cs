using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the player does, on a fresh home folder for its saves.
public abstract class GameTest : IDisposable
{
	readonly string home = Path.Combine(Path.GetTempPath(), "escape-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(home + "/Documents");
		Environment.SetEnvironmentVariable("HOME", home);
		Billing.Store.Clear();
		IETypeClickable.clickAllowed = true;
	}

	public void Dispose()
	{
		Host.Reset();
		Directory.Delete(home, true);
	}

	protected static void Boot() { Host.Boot(Scenes.Names, Scenes.Build); }

	protected static GameObject Find(string name) { return Host.Find(name); }

	protected static void Send(string name, string method) { Program.Run(new[] { "send", name, method }); }

	protected static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }

	protected static void ToChapterMenu()
	{
		Boot();
		Host.Wait(4);
		Send("Chapter1", "clicked");
		Host.Wait(2);
		Assert.Equal("ChapterMenu", Application.loadedLevelName);
	}

	protected static bool Reported(string line) { return Host.Reports.Contains(line); }

	protected static void AssertNoExceptions() { Assert.DoesNotContain(Host.Errors, e => e.StartsWith("exception")); }
}

// Tests that play chapter 1: through the intro, the main menu and the chapter menu into the Game scene.
public abstract class ChapterTest : GameTest
{
	protected static void StartChapter()
	{
		ToChapterMenu();
		Send("MainMenuManager", "NewGameClicked");
		Send("MainMenuManager", "ExitHelp");
		Host.Wait(2);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	protected static InteractiveElement Element(int id) { return GameManager.instance.interactiveElements[id]; }

	protected static void Click(int element) { Click(Element(element).gameObject); }

	protected static void Click(GameObject target)
	{
		Vector2 centre = Centre(target);
		Host.Click(centre.x, centre.y);
	}

	protected static void Rub(int element)
	{
		Vector2 centre = Centre(Element(element).gameObject);
		Host.Rub(centre.x, centre.y);
	}

	// The centre of the object's collider on the screen.
	static Vector2 Centre(GameObject target)
	{
		Rect r = Host.ScreenRect(target.GetComponent<BoxCollider>());
		return new Vector2(r.x + r.width / 2, r.y + r.height / 2);
	}

	// The Crank on the Lever opens the Cellar, then the left arrow leads there.
	protected static void OpenCellar()
	{
		GameManager.instance.giveItem(8);
		Use(8, 15);
		Go("leftVenue");
		Assert.True(GameManager.instance.venues[3].gameObject.activeSelf);
	}

	protected static GameObject Slot(int item)
	{
		return InventoryManager.instance.items.Cast<GameObject>().FirstOrDefault(s => s.GetComponent<HUDItem>().data != null && s.GetComponent<HUDItem>().data.id == item);
	}

	protected static void Select(int item) { Send(Host.Id(Slot(item)).ToString(), "clicked"); }

	protected static void Use(int item, int element)
	{
		Select(item);
		Click(element);
	}

	// Through an arrow of the HUD; the black screen covers the switch.
	protected static void Go(string arrow)
	{
		Send("HUD", arrow);
		Host.Wait(1.5f);
	}
}
