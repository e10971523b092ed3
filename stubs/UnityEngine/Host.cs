// The host API of the engine stand-in: how the example and the tests drive the game as the engine
// and the device would (reset, scenes and prefabs, frames, pointer and keys, contacts, pause,
// the full-screen movie, platform, screen and network).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int ScreenWidth = 1024, ScreenHeight = 768;
		public static float ScreenDpi = 132;
		public static string[] QualityNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static readonly List<string> SceneOrder = new List<string>();
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();
		public static readonly List<string> LoadedScenes = new List<string>();
		public static readonly List<string> Logs = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;
		public static string MoviePlaying;
		/// <summary>Called with each scene's name as it loads.</summary>
		public static event Action<string> SceneLoaded;

		/// <summary>The folder of Application.persistentDataPath: BRARIZA_DATA, else one under the temp dir.</summary>
		public static string DataPath
		{
			get
			{
				string d = Environment.GetEnvironmentVariable("BRARIZA_DATA");
				return string.IsNullOrEmpty(d) ? Path.Combine(Path.GetTempPath(), "brariza-data") : d;
			}
		}

		/// <summary>An empty world at time 0, as at a fresh start; PlayerPrefs are read back from their file.</summary>
		public static void Reset()
		{
			World.Clear();
			Time.Reset();
			Input.Reset();
			Random.seed = 0;
			Platform = RuntimePlatform.Android;
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			ScreenWidth = 1024; ScreenHeight = 768; ScreenDpi = 132;
			SceneOrder.Clear(); Scenes.Clear(); Prefabs.Clear(); LoadedScenes.Clear(); Logs.Clear(); OpenedUrls.Clear();
			QuitRequested = false; MoviePlaying = null; SceneLoaded = null;
			PlayerPrefs.Load();
			if (Resetting != null) Resetting();
		}
		/// <summary>Lets the stand-ins clear their own state on Reset.</summary>
		internal static event Action Resetting;

		/// <summary>Registers the builder of a scene's content; the order of registration is the build order.</summary>
		public static void Scene(string name, Action build)
		{
			if (!SceneOrder.Contains(name)) SceneOrder.Add(name);
			Scenes[name] = build;
		}
		/// <summary>Takes the object out of the world and serves it to Resources.Load under the name.</summary>
		public static T Prefab<T>(string name, T prefab) where T : Object
		{
			MakePrefab(prefab);
			Prefabs[name] = prefab;
			return prefab;
		}
		/// <summary>Takes a GameObject (with its children) out of the world: it is an asset to clone.</summary>
		public static GameObject MakePrefab(Object o)
		{
			GameObject g = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (g != null) World.MakeAsset(g);
			return g;
		}
		/// <summary>Loads a scene now, as the engine does for its first scene.</summary>
		public static void Load(string name) { World.LoadScene(name); }
		internal static void SceneWasLoaded(string name)
		{
			LoadedScenes.Add(name);
			Action build;
			if (Scenes.TryGetValue(name, out build) && build != null)
			{
				World.building = true;
				try { build(); } finally { World.building = false; }
				World.AwakeAll();
			}
			if (SceneLoaded != null) SceneLoaded(name);
		}

		public static void Frame(float dt = 1 / 60f) { World.Frame(dt); }
		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		/// <summary>Runs frames of 1/60 s for the given real seconds.</summary>
		public static void Seconds(float s) { Frames(Mathf.CeilToInt(s * 60 - 1e-3f)); }

		/// <summary>Puts the pointer down at a screen point for one frame.</summary>
		public static void Press(float x, float y) { Input.pointer = new Vector3(x, y, 0); Input.held = true; Input.down = true; Frame(); }
		/// <summary>Moves the held pointer to a screen point in the given number of frames.</summary>
		public static void Drag(float x, float y, int steps = 5)
		{
			Vector3 from = Input.pointer, to = new Vector3(x, y, 0);
			for (int i = 1; i <= steps; i++) { Input.pointer = Vector3.Lerp(from, to, i / (float)steps); Frame(); }
		}
		public static void Release() { Input.held = false; Input.up = true; Frame(); }
		public static void Tap(float x, float y) { Press(x, y); Release(); }
		public static void Key(KeyCode k) { Input.keyDown = k; Frame(); }
		/// <summary>Clicks an immediate-mode GUI button by its label in the next frame.</summary>
		public static void ClickGUI(string label) { GUI.clicked = label; Frame(); }

		/// <summary>Reports a contact between two colliders with an impact force, as the physics engine would.</summary>
		public static void Contact(Collider a, Collider b, float force) { Physics.Contact(a, b, force); }
		/// <summary>The app closes: the engine writes PlayerPrefs to disk, as on quit.</summary>
		public static void Quit() { PlayerPrefs.Save(); }
		public static void Pause() { World.Broadcast("OnApplicationPause", true); }
		public static void Resume() { World.Broadcast("OnApplicationPause", false); }
		/// <summary>The full-screen movie ends: the app resumes.</summary>
		public static void EndMovie() { MoviePlaying = null; Resume(); }
		/// <summary>Sends a message to every active script that has the method, as a native plug-in's
		/// UnitySendMessage reaches the game; what a receiver throws is logged in Logs.</summary>
		public static void SendMessage(string method, object arg) { World.Broadcast(method, arg, true); }
	}
}
