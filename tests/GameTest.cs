using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the player does, on a fresh home folder for its saves.
public abstract class GameTest : IDisposable
{
	protected readonly string home = Path.Combine(Path.GetTempPath(), "escape-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(home);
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

	protected static bool Reported(string line) { return Host.Reports.Contains(line); }

	protected static void AssertNoExceptions() { Assert.DoesNotContain(Host.Errors, e => e.StartsWith("exception")); }
}
