// Starts the game on the example's layouts with a fresh (or a given) player data folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Launch
{
	static readonly System.Collections.Generic.Dictionary<string, float> times = new System.Collections.Generic.Dictionary<string, float>();

	static Launch() { Player.Logged += line => times.TryAdd(line, Time.time); }

	// The game time at which a line was first logged since the last launch.
	public static float TimeOf(string line) { Assert.True(times.ContainsKey(line), line); return times[line]; }

	public static string NewData()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// Starts the player and loads a scene, as the start does with DownLoad.
	public static string Scene(string scene, string data = null)
	{
		data = data ?? NewData();
		smartar.StandInCamera.HideAll();
		times.Clear();
		Player.Start(data);
		Layouts.Register();
		Player.LoadScene(scene);
		return data;
	}

	public static void Until(Func<bool> condition, float seconds = 30) { if (!Player.RunUntil(condition, seconds)) Assert.Fail("timed out in " + Player.SceneName + ": " + string.Join("\n", Player.LogLines.GetRange(System.Math.Max(0, Player.LogLines.Count - 15), System.Math.Min(15, Player.LogLines.Count)))); }
	public static void UntilScene(string scene, float seconds = 30) { Until(() => Player.SceneName == scene, seconds); }
	public static void Tap(string button)
	{
		int lines = Player.LogLines.Count;
		Assert.True(Program.Tap(button), "tap " + button);
		Assert.DoesNotContain(Player.LogLines.GetRange(lines, Player.LogLines.Count - lines), l => l.StartsWith("Exception in "));
	}
	public static bool Logged(string line) { return Player.LogLines.Contains(line); }
	public static bool Shown(string name) { return GameObject.Find(name) != null; }

	public static void CloseHelp()
	{
		Until(() => Shown("HelpView") && GameObject.Find("HelpView").transform.localScale.x == 1f);
		Tap("Button_HelpBack");
		Until(() => !Shown("HelpView"));
		Player.Frame();
	}

	public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
}
