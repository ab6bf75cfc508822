// Starts the game: loads the first scene, then runs one typed command a line from standard input.
// Sounds, opened URLs, achievements and level loads are printed as they happen, after "* ".
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		// Subscribed before Boot, so the report of the first level load is printed too.
		Host.Reported += line => Console.WriteLine("* " + line);
		Host.Boot(Scenes.Names, Scenes.Build);
		string line;
		// Stops at the end of input, or once QuitRequested is set by the quit command or by
		// Application.Quit during a frame.
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// A blank or all-space line is neither echoed nor run, and steps no frame.
			if (word.Length == 0) continue;
			Console.WriteLine("$ " + line.Trim());
			Run(word);
		}
	}

	/// <summary>
	/// Invariant culture, so "0.5" reads the same on every locale; text that is not a number throws
	/// FormatException.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	public static void Run(string[] word)
	{
		switch (word[0])
		{
			// Runs no frame: it prints the state left by the last one.
			case "show": Console.Write(Show()); break;
			case "click": Host.Click(Number(word[1]), Number(word[2])); break;
			case "rub": Host.Rub(Number(word[1]), Number(word[2])); break;
			case "key": Host.Key(); break;
			case "wait": Host.Wait(Number(word[1])); break;
			case "quit": Host.QuitRequested = true; break;
			case "send":
				GameObject target = Host.Find(word[1]);
				if (target == null) { Console.WriteLine("no active object " + word[1]); break; }
				int number;
				// The words after the method form one argument: "send 12 M 7" passes the int 7,
				// "send 12 M a b" passes the string "a b", and with no fourth word the method gets
				// no argument.
				string text = string.Join(" ", word.Skip(3));
				if (word.Length < 4) target.SendMessage(word[2]);
				else if (int.TryParse(text, out number)) target.SendMessage(word[2], number);
				else target.SendMessage(word[2], text);
				// One frame lets the message's effects run, such as a level load it requests,
				// which Host applies at the end of the frame.
				Host.Frame();
				break;
			default: Console.WriteLine("commands: show, click X Y, rub X Y, send NAME|ID METHOD [ARG], key, wait S, quit"); break;
		}
	}

	// The active objects as an indented tree, then what OnGUI drew.
	public static string Show()
	{
		StringBuilder screen = new StringBuilder();
		foreach (GameObject root in Host.Roots()) Show(root, 0, screen);
		// Each frame's OnGUI refills Drawn, so this lists what the last frame drew.
		foreach (string drawn in Host.Drawn) screen.AppendLine("gui " + drawn);
		return screen.ToString();
	}

	static void Show(GameObject g, int depth, StringBuilder screen)
	{
		// An inactive object hides its whole subtree, because its children are never visited.
		if (!g.activeSelf) return;
		screen.Append(' ', depth * 2).Append(g.name).Append(" #").Append(Host.Id(g));
		UILabel label = g.GetComponent<UILabel>();
		if (label != null) screen.Append(" label \"").Append(label.text).Append('"');
		UISprite sprite = g.GetComponent<UISprite>();
		// Alpha shows up to two decimals: 1 prints "1" and 0.333 prints "0.33".
		if (sprite != null) screen.Append(" sprite ").Append(sprite.spriteName).Append(" alpha ").Append(sprite.alpha.ToString("0.##"));
		SpriteRenderer picture = g.GetComponent<SpriteRenderer>();
		if (picture != null && picture.sprite != null) screen.Append(" sprite ").Append(picture.sprite.name);
		if (picture != null) screen.Append(" alpha ").Append(picture.color.a.ToString("0.##"));
		InteractiveElement element = g.GetComponent<InteractiveElement>();
		if (element != null) screen.Append(' ').Append(element.state);
		BoxCollider box = g.GetComponent<BoxCollider>();
		if (box != null && box.enabled)
		{
			Rect r = Host.ScreenRect(box);
			screen.AppendFormat(CultureInfo.InvariantCulture, " at {0:0},{1:0} size {2:0}x{3:0}", r.x, r.y, r.width, r.height);
		}
		screen.AppendLine();
		foreach (GameObject child in Host.Children(g)) Show(child, depth + 1, screen);
	}
}
