// Stand-in for the engine's static services: Time, Application, Screen, Input, PlayerPrefs,
// Resources, Debug, QualitySettings, Handheld, GUI, WWW, AssetBundle. The host sets what a device
// would (platform, screen, network, pointer) through Host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, timeSinceLevelLoad, realtimeSinceStartup;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;
		public static int frameCount;
		internal static void Advance(float dt)
		{
			realtimeSinceStartup += dt;
			deltaTime = Math.Min(dt, maximumDeltaTime) * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			frameCount++;
		}
		internal static void LevelLoaded() { timeSinceLevelLoad = 0; }
		internal static void Reset() { time = deltaTime = timeSinceLevelLoad = realtimeSinceStartup = 0; timeScale = 1; fixedDeltaTime = 0.02f; maximumDeltaTime = 0.3333333f; frameCount = 0; }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum KeyCode { None, Escape, Space, Return, Menu, Backspace, A, B }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone;
	}

	public static class Application
	{
		static string loadedName = "";
		static int loadedIndex = -1;
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static NetworkReachability internetReachability { get { return Host.Reachability; } }
		public static string loadedLevelName { get { return loadedName; } }
		public static int loadedLevel { get { return loadedIndex; } }
		public static string persistentDataPath { get { return Host.DataPath; } }
		public static void LoadLevel(string name) { World.LoadScene(name); }
		public static void LoadLevel(int index) { World.LoadScene(Host.SceneOrder[index]); }
		/// <summary>
		/// The returned operation is already done, whereas Unity's asynchronous load finishes over
		/// later frames.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name) { World.LoadScene(name); return new AsyncOperation { isDone = true }; }
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Host.SceneOrder[index]); }
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
		public static void Quit() { Host.QuitRequested = true; }
		internal static void SetLoaded(string name) { loadedName = name; loadedIndex = Host.SceneOrder.IndexOf(name); }
	}

	public static class Screen
	{
		public static int width { get { return Host.ScreenWidth; } }
		public static int height { get { return Host.ScreenHeight; } }
		public static float dpi { get { return Host.ScreenDpi; } }
	}

	/// <summary>One pointer (mouse button 0, or one touch) and a key, set by the host for a frame.</summary>
	public static class Input
	{
		internal static Vector3 pointer;
		internal static bool held, down, up;
		internal static KeyCode keyDown = KeyCode.None;
		public static Vector3 mousePosition { get { return pointer; } }
		public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
		public static bool GetMouseButton(int b) { return b == 0 && held; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
		public static bool GetKeyDown(KeyCode k) { return k == keyDown; }
		public static int touchCount { get { return held || up ? 1 : 0; } }
		internal static void EndFrame() { down = false; up = false; keyDown = KeyCode.None; }
		internal static void Reset() { pointer = Vector3.zero; held = down = up = false; keyDown = KeyCode.None; }
	}

	/// <summary>A key-value store kept in a file in Application.persistentDataPath; Save writes it.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string File { get { return Path.Combine(Host.DataPath, "PlayerPrefs.txt"); } }
		public static int GetInt(string key, int def = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : def; }
		public static float GetFloat(string key, float def = 0) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : def; }
		public static string GetString(string key, string def = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : def; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		/// <summary>One line a key: type letter, tab, key, tab, value (strings escaped).</summary>
		public static void Save()
		{
			Directory.CreateDirectory(Host.DataPath);
			System.IO.File.WriteAllLines(File, values.Select(kv =>
				(kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t" +
				(kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Escape(kv.Value.ToString()))));
		}
		internal static void Load()
		{
			values.Clear();
			if (!System.IO.File.Exists(File)) return;
			foreach (string line in System.IO.File.ReadAllLines(File))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]);
				if (p[0] == "i") values[key] = int.Parse(p[2], CultureInfo.InvariantCulture);
				else if (p[0] == "f") values[key] = float.Parse(p[2], CultureInfo.InvariantCulture);
				else values[key] = Unescape(p[2]);
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
				else b.Append(s[i]);
			}
			return b.ToString();
		}
	}

	public static class Resources
	{
		/// <summary>The prefab the host registered under the name, else a blank placeholder (missing art).</summary>
		public static Object Load(string path)
		{
			Object o;
			// A missing path still yields an object, a blank placeholder, while Unity's
			// Resources.Load returns null for a resource it cannot find.
			if (Host.Prefabs.TryGetValue(path, out o)) return o;
			GameObject g = new GameObject(path);
			World.MakeAsset(g);
			return g;
		}
		public static Object Load(string path, Type type)
		{
			Object o;
			if (Host.Prefabs.TryGetValue(path, out o) && type.IsInstanceOfType(o)) return o;
			if (type == typeof(GameObject) || type == typeof(Object)) return Load(path);
			o = (Object)Activator.CreateInstance(type, true);
			o.name = path;
			return o;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Logs.Add(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Log("Error: " + message); }
	}

	public static class QualitySettings
	{
		static int level;
		public static string[] names { get { return Host.QualityNames; } }
		/// <summary>
		/// Only the index is stored: applyExpensiveChanges is ignored and no setting changes,
		/// unlike Unity, which applies that level's settings.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class Handheld
	{
		/// <summary>The device pauses the app while the movie plays; Host.EndMovie resumes it.</summary>
		public static bool PlayFullScreenMovie(string path, Color bg, FullScreenMovieControlMode mode)
		{
			Host.MoviePlaying = path;
			World.Broadcast("OnApplicationPause", true);
			return true;
		}
		public static bool PlayFullScreenMovie(string path) { return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full); }
	}

	/// <summary>Immediate-mode GUI: a button reports a click the host made on its label.</summary>
	public static class GUI
	{
		internal static string clicked;
		public static bool Button(Rect r, string text)
		{
			// The rectangle is ignored and a button matches by its text alone, while Unity's
			// button reacts to a click inside its rectangle.
			if (clicked == null || clicked != text) return false;
			clicked = null;
			return true;
		}
		internal static void EndFrame() { clicked = null; }
	}

	/// <summary>
	/// Any existing file counts as a bundle and is never read; Unity's CreateFromFile reads the
	/// file and gives null when it is not a valid bundle.
	/// </summary>
	public class AssetBundle : Object
	{
		/// <summary>A bundle file that is not there gives null.</summary>
		public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? new AssetBundle { name = path } : null; }
	}

	/// <summary>A download: file:// URLs are read from disk, others fail (no network here).</summary>
	public class WWW : IDisposable
	{
		public string url, error;
		public byte[] bytes;
		/// <summary>
		/// Done at once, since the file is read in the constructor; Unity's WWW downloads in the
		/// background and becomes done on a later frame.
		/// </summary>
		public bool isDone = true;
		public WWW(string url)
		{
			this.url = url;
			string path = url.StartsWith("file://") ? url.Substring(7) : null;
			if (path != null && File.Exists(path)) bytes = File.ReadAllBytes(path);
			else error = "Could not resolve host";
		}
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		/// <summary>
		/// Empty here; Unity's Dispose aborts a running download and frees its data.
		/// </summary>
		public void Dispose() { }
	}
}
