// Stand-in for the engine's runtime services: Time, Screen, Application, PlayerPrefs, Debug, IMGUI,
// Input, layers, GL and the Android bridge.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		/// <summary>
		/// Returns Player.DeltaTime and ignores timeScale, unlike Unity, where deltaTime is scaled
		/// by timeScale.
		/// </summary>
		public static float deltaTime { get { return Player.DeltaTime; } }
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		public static int renderedFrameCount { get; internal set; }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		internal static void Reset() { time = 0; frameCount = 0; renderedFrameCount = 0; }
		internal static void Advance() { frameCount++; time += Player.DeltaTime; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// A portrait phone screen.
	public static class Screen
	{
		/// <summary>
		/// This stub always reports a fixed 720×1280 screen, unlike Unity, which reports the
		/// device's real resolution.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string temporaryCachePath { get { return Path.Combine(Player.DataFolder, "cache"); } }
		public static string persistentDataPath { get { return Path.Combine(Player.DataFolder, "files"); } }
		public static void LoadLevel(string name) { Player.LoadLevel(name); }
		/// <summary>
		/// Only logs the URL, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Player.Log("open url: " + url); }
	}

	// Keys and values live in prefs.txt under the player's data folder, one "key<TAB>type<TAB>value" a line.
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
		static string FilePath { get { return Path.Combine(Player.DataFolder, "prefs.txt"); } }

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				values[p[0]] = p[1] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture) : (object)float.Parse(p[2], CultureInfo.InvariantCulture);
			}
		}

		static void Set(string key, object value)
		{
			values[key] = value;
			Player.Log("prefs: " + key + " = " + Convert.ToString(value, CultureInfo.InvariantCulture));
			// Writes the whole file on every set, unlike Unity, which keeps changes in memory
			// until Save or quit.
			Save();
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
				lines.Add(kv.Key + "\t" + (kv.Value is int ? "int" : "float") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			File.WriteAllLines(FilePath, lines);
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void DeleteAll()
		{
			values.Clear();
			Player.Log("prefs: deleted all");
			Save();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Player.Log("log: " + message); }
		public static void LogError(object message) { Player.Log("error: " + message); }
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	// Immediate-mode GUI: what is drawn each frame is recorded; a button returns true in the frame
	// after the host pressed its label. A label whose text changes is logged.
	public static class GUI
	{
		static readonly List<string> drawn = new List<string>();
		static readonly HashSet<string> shown = new HashSet<string>();
		public static IReadOnlyList<string> Drawn { get { return drawn; } }

		internal static void BeginFrame() { drawn.Clear(); }

		internal static void EndFrame()
		{
			foreach (string text in drawn) if (shown.Add(text)) Player.Log("gui: " + text);
			shown.IntersectWith(drawn);
			Player.pressedLabel = null;
		}

		public static void Label(Rect position, string text) { drawn.Add(text); }
		public static void Label(Rect position, string text, GUIStyle style) { drawn.Add(text); }
		public static string TextField(Rect position, string text) { drawn.Add(text); return text; }

		public static bool Button(Rect position, string text)
		{
			drawn.Add("[" + text + "]");
			return Player.pressedLabel == text;
		}
	}

	public static class Input
	{
		public static int touchCount { get { return Player.touches; } }
	}

	public static class LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Light", "UIMenu" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	// The stand-in renders nothing, so there is no graphics state for a native plug-in to touch.
	public static class GL
	{
		/// <summary>
		/// Empty, unlike Unity, which calls the native plug-in's render callback with eventID.
		/// </summary>
		public static void IssuePluginEvent(int eventID) { }
		public static void InvalidateState() { }
	}

	// Calls into the phone's Java plug-ins: a C# class of the same full name stands in for the Java class.
	public class AndroidJavaObject : IDisposable
	{
		readonly Type type;

		/// <summary>
		/// The constructor arguments are ignored, unlike Unity, which passes them to the Java
		/// constructor.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				if ((type = a.GetType(className)) != null) break;
			if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		public T CallStatic<T>(string methodName, params object[] args) { return (T)Call(methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

		object Call(string methodName, object[] args)
		{
			MethodInfo m = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
			if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + methodName);
			return m.Invoke(null, args);
		}

		public void Dispose() { }
	}
}
