// Stand-in for the engine's player: the frame loop, scene loading, messages by name, coroutines,
// Invoke and the host's inputs (taps on IMGUI buttons, touches). The host (example/, tests/) registers
// one layout per scene name and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		/// <summary>
		/// Each Frame ticks animations, audio and particles by this fixed step, while Unity's frame
		/// time follows real time.
		/// </summary>
		public const float DeltaTime = 1f / 30f;

		static readonly Dictionary<string, Action> layouts = new Dictionary<string, Action>();
		static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Coroutine> endOfFrame = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int building;
		static string pendingLevel, loaded;

		public static string DataFolder { get; private set; }
		public static string SceneName { get; private set; }
		public static readonly List<string> LogLines = new List<string>();
		public static event Action<string> Logged;
		// Raised at the end of the first frame of a newly loaded scene, once its scripts have started.
		public static event Action<string> SceneLoaded;
		internal static string pressedLabel;
		internal static int touches;

		// Starts a player whose prefs, cache and pictures live in dataFolder; a second start with the
		// same folder sees what the first one saved.
		public static void Start(string dataFolder)
		{
			DestroyAll();
			DataFolder = Path.GetFullPath(dataFolder);
			Directory.CreateDirectory(Application.temporaryCachePath);
			Directory.CreateDirectory(Application.persistentDataPath);
			PlayerPrefs.Load();
			coroutines.Clear(); endOfFrame.Clear(); invokes.Clear(); pendingDestroy.Clear();
			LogLines.Clear();
			pendingLevel = loaded = null; SceneName = null; touches = 0; pressedLabel = null;
			Time.Reset();
		}

		public static void RegisterScene(string name, Action build) { layouts[name] = build; }

		// Loads a scene at once (the host's first scene and its `load` command).
		public static void LoadScene(string name)
		{
			pendingLevel = name;
			LoadPending();
		}

		public static void Log(string text)
		{
			LogLines.Add(text);
			Logged?.Invoke(text);
		}

		// The host's inputs.
		public static void Touch(int fingers) { touches = fingers; }
		public static void PressGui(string label) { pressedLabel = label; }

		// Takes a hierarchy out of the scene: it is kept as a prefab that Instantiate copies.
		public static void MakePrefab(GameObject root)
		{
			foreach (GameObject go in Hierarchy(root))
			{
				go.prefab = true;
				sceneObjects.Remove(go);
				foreach (Component c in go.components)
					{ if (c is MonoBehaviour mb) scripts.Remove(mb); pendingAwake.Remove(c); }
			}
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / DeltaTime);
			for (int i = 0; i < frames; i++) Frame();
		}

		// Runs frames until the condition holds; false if it did not within maxSeconds of game time.
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			for (float t = 0; t < maxSeconds; t += DeltaTime)
			{
				if (condition()) return true;
				Frame();
			}
			return condition();
		}

		public static void Quit()
		{
			foreach (MonoBehaviour mb in scripts.ToArray()) if (mb.awakened && !mb.destroyed) Send(mb, "OnApplicationQuit");
			DestroyAll();
		}

		public static void Frame()
		{
			Time.Advance();
			// While a request is in flight, game time runs no faster than real time.
			if (WWW.pending > 0) WWW.finished.WaitOne((int)(DeltaTime * 1000));
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (!mb.started && Runs(mb, false)) { mb.started = true; Send(mb, "Start"); }
			// Update is the only per-frame script message sent here; Unity also sends FixedUpdate
			// and LateUpdate, which this loop never calls.
			foreach (MonoBehaviour mb in scripts.ToArray()) if (Runs(mb)) Send(mb, "Update");
			foreach (Coroutine co in coroutines.ToArray()) if (co.ReadyToResume()) Step(co);
			foreach (var inv in invokes.ToArray())
			{
				if (inv.due > Time.time) continue;
				invokes.Remove(inv);
				if (!inv.owner.destroyed) Send(inv.owner, inv.method);
			}
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) if (!(c is Behaviour b) || b.enabled) c.Tick(DeltaTime);
			foreach (Component cam in ActiveComponents(typeof(Camera)))
			{
				if (!((Camera)cam).enabled) continue;
				foreach (MonoBehaviour mb in cam.GetComponents<MonoBehaviour>()) if (Runs(mb)) Send(mb, "OnPreRender");
				foreach (MonoBehaviour mb in cam.GetComponents<MonoBehaviour>()) if (Runs(mb)) Send(mb, "OnPostRender");
			}
			Time.renderedFrameCount++;
			GUI.BeginFrame();
			// OnGUI is sent once per frame here; Unity calls it several times per frame, once for
			// each GUI event such as layout and repaint.
			foreach (MonoBehaviour mb in scripts.ToArray()) if (Runs(mb)) Send(mb, "OnGUI");
			GUI.EndFrame();
			List<Coroutine> eof = new List<Coroutine>(endOfFrame);
			endOfFrame.Clear();
			foreach (Coroutine co in eof) if (co.Alive()) Step(co);
			DestroyPending();
			if (loaded != null) SceneLoaded?.Invoke(loaded);
			loaded = null;
			LoadPending();
		}

		static bool Runs(MonoBehaviour mb, bool mustHaveStarted = true)
		{
			return !mb.destroyed && mb.awakened && (mb.started || !mustHaveStarted) && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		// ---- messages ----

		// Calls a script's method by name; an exception it throws is logged and the player goes on.
		public static object Send(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null) return null;
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException ?? e;
				string text = "Exception in " + mb.GetType().Name + "." + name + ": " + inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace;
				Log(text);
				return null;
			}
		}

		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			if (methods.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
				if (found != null) break;
			}
			methods[(type, name, argCount)] = found;
			return found;
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay) { invokes.Add((owner, method, Time.time + delay)); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			Coroutine co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (!co.Alive() || !co.Resume())
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			if (co.current is WaitForEndOfFrame) endOfFrame.Add(co);
		}

		// ---- objects ----

		internal static void Register(GameObject go) { sceneObjects.Add(go); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in sceneObjects.ToArray()) if (!go.destroyed) yield return go;
		}

		internal static IEnumerable<Component> ActiveComponents(Type type)
		{
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
		}

		static List<GameObject> Hierarchy(GameObject root)
		{
			List<GameObject> l = new List<GameObject> { root };
			for (int i = 0; i < l.Count; i++)
				for (int c = 0; c < l[i].transform.childCount; c++) l.Add(l[i].transform.GetChild(c).gameObject);
			return l;
		}

		internal static void BeginBuild() { building++; }

		internal static void EndBuild()
		{
			if (--building > 0) return;
			List<Component> list = new List<Component>(pendingAwake);
			pendingAwake.Clear();
			foreach (Component c in list) if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
		}

		// Scripts are woken (Awake, OnEnable) and animations play automatically when their object becomes active.
		internal static void Added(Component c)
		{
			if (c.gameObject.prefab) return;
			if (c is MonoBehaviour mb) scripts.Add(mb);
			else if (!(c is Animation)) return;
			if (building > 0) pendingAwake.Add(c);
			else if (c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (c is Animation a)
			{
				a.Activated();
				return;
			}
			if (!(c is MonoBehaviour mb)) return;
			if (!mb.awakened)
			{
				mb.awakened = true;
				Send(mb, "Awake");
			}
			if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.onEnabled = true;
				Send(mb, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.onEnabled) return;
			mb.onEnabled = false;
			Send(mb, "OnDisable");
		}

		internal static void Activated(GameObject root)
		{
			if (building > 0 || root.prefab) return;
			foreach (GameObject go in Hierarchy(root))
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) if (!c.destroyed) Wake(c);
		}

		internal static void Deactivating(GameObject root)
		{
			if (root.prefab) return;
			foreach (GameObject go in Hierarchy(root))
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) Disable(mb);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.awakened || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled) Wake(mb); else Disable(mb);
		}

		internal static void Destroy(Object obj)
		{
			if (!Object.IsNull(obj) && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		static void DestroyPending()
		{
			while (pendingDestroy.Count > 0)
			{
				Object obj = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivating(go);
				List<GameObject> all = Hierarchy(go);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray()) DestroyComponent(c);
				foreach (GameObject g in all) { g.destroyed = true; sceneObjects.Remove(g); }
				go.transform.SetParentLocal(null);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && !mb.destroyed) Disable(mb);
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.awakened) Send(mb, "OnDestroy");
				scripts.Remove(mb);
			}
			c.OnDestroyed();
			c.destroyed = true;
		}

		static void DestroyAll()
		{
			foreach (GameObject go in SceneObjects()) if (go.transform.parent == null) DestroyNow(go);
			sceneObjects.Clear();
			scripts.Clear();
		}

		internal static void LoadLevel(string name) { pendingLevel = name; }

		static void LoadPending()
		{
			if (pendingLevel == null) return;
			string name = pendingLevel;
			pendingLevel = null;
			if (!layouts.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it has no layout");
				return;
			}
			foreach (GameObject go in SceneObjects()) if (go.transform.parent == null && !go.keep) DestroyNow(go);
			DestroyPending();
			SceneName = name;
			Log("scene: " + name);
			BeginBuild();
			build();
			EndBuild();
			loaded = name;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal object current;
		internal bool done;
		int yieldFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal bool Alive() { return !done && !owner.destroyed && owner.gameObject.activeInHierarchy; }

		internal bool Resume()
		{
			if (!routine.MoveNext()) return false;
			current = routine.Current;
			yieldFrame = Time.frameCount;
			return true;
		}

		internal bool ReadyToResume()
		{
			if (current is WaitForEndOfFrame) return false;
			if (current is WWW w) return w.isDone;
			if (current is Coroutine c) return c.done;
			return Time.frameCount > yieldFrame;
		}
	}
}
