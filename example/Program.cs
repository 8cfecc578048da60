// The start: runs the game from its first scene (DownLoad) on the engine stand-in and takes one
// command a line on standard input (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// All of the player's log lines go to standard output.
		Player.Logged += Console.WriteLine;
		// After every scene load, the names of the buttons found then are printed.
		Player.SceneLoaded += name => Console.WriteLine("buttons: " + string.Join(" ", Buttons()));
		Player.Start(args.Length > 0 ? args[0] : "player-data");
		// The watcher starts after Player.Start. FileSystemWatcher throws if the folder does not
		// exist. It prints each file or folder created anywhere under the data folder.
		FileSystemWatcher saved = new FileSystemWatcher(Player.DataFolder) { IncludeSubdirectories = true, EnableRaisingEvents = true };
		saved.Created += (s, e) => Console.WriteLine("saved: " + e.FullPath);
		// The scene names must be registered before the first LoadScene.
		Layouts.Register();
		Player.LoadScene("DownLoad");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Splitting in at most two parts keeps spaces inside the argument. For example, "wait
			// 1.5" gives Run(1.5), and a bare "tap" gives an empty argument.
			string[] p = line.Trim().Split(' ', 2);
			string arg = p.Length > 1 ? p[1].Trim() : "";
			switch (p[0])
			{
				case "": break;
				// With the invariant culture, "1.5" parses in any locale. A malformed number
				// throws out of Main, and so does one given to touch.
				case "wait": Player.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "tap": Tap(arg); break;
				// After a GUI press, the player advances exactly one frame.
				case "gui": Player.PressGui(arg); Player.Frame(); break;
				case "show": smartar.StandInCamera.Show(arg); break;
				case "hide": smartar.StandInCamera.Hide(arg); break;
				case "touch": Player.Touch(int.Parse(arg)); break;
				case "load": Player.LoadScene(arg); break;
				case "inspect": Console.WriteLine(Inspect(arg)); break;
				case "quit": Player.Quit(); return 0;
				default: Console.WriteLine("unknown command: " + line); break;
			}
		}
		// End of input quits the player just as the quit command does.
		Player.Quit();
		return 0;
	}

	// The NGUI buttons of the scene that are shown now.
	public static List<string> Buttons()
	{
		List<string> names = new List<string>();
		// The order and any duplicate names are as FindObjectsOfType returns them.
		foreach (UIButton b in UnityEngine.Object.FindObjectsOfType<UIButton>()) names.Add(b.name);
		return names;
	}

	// Taps the shown NGUI button of that name; false when there is none or it is disabled.
	public static bool Tap(string name)
	{
		// Only the first button with a matching name is tried.
		foreach (UIButton b in UnityEngine.Object.FindObjectsOfType<UIButton>())
		{
			if (b.name != name) continue;
			Player.Log("tap " + name + (b.isEnabled ? "" : " (disabled)"));
			bool ran = b.OnClick();
			// One frame runs even when the tap was ignored.
			Player.Frame();
			return ran;
		}
		Player.Log("tap " + name + " (not shown)");
		return false;
	}

	public static string Inspect(string name)
	{
		// When a name is not found directly, the code tries Transform.Find under every transform.
		// That also accepts a child path such as "HelpView/Bg".
		GameObject go = GameObject.Find(name);
		if (go == null)
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
				if ((go = t.Find(name)?.gameObject) != null) break;
		if (go == null) return name + ": not found";
		// Each later part is added only when the object has that component. For example, a plain
		// button gives "active …, scale …, sprite …, button enabled".
		string s = name + ": active " + go.activeInHierarchy + ", scale " + go.transform.localScale;
		Animation a = go.animation;
		if (a != null) s += ", animation " + (a.isPlaying ? "playing" : "stopped");
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null) s += ", sprite " + sprite.spriteName + " alpha " + sprite.alpha;
		UIButton button = go.GetComponent<UIButton>();
		if (button != null) s += ", button " + (button.isEnabled ? "enabled" : "disabled");
		AudioSource audio = go.audio;
		if (audio != null && audio.clip != null) s += ", audio " + audio.clip.name + (audio.isPlaying ? " playing" : " stopped");
		TextMesh text = go.GetComponent<TextMesh>();
		if (text != null) s += ", text " + text.text;
		return s;
	}
}
