using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start for each test: an empty world, an empty save folder, and the game's own
/// per-process state (store caches, singletons) forgotten, as after the app is killed.
/// </summary>
public abstract class Game : IDisposable
{
	protected Game()
	{
		string dir = Path.Combine(Path.GetTempPath(), "brariza-tests");
		Environment.SetEnvironmentVariable("BRARIZA_DATA", dir);
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
		Restart();
	}

	/// <summary>The app is killed and started again: saved PlayerPrefs stay, memory does not.</summary>
	protected static void Restart()
	{
		Host.Reset();
		Static(typeof(PersistentStore), "_cachedStores").GetType().GetMethod("Clear").Invoke(Static(typeof(PersistentStore), "_cachedStores"), null);
		SetStatic(typeof(GameCenterSingleton), "instance", null);
		SetStatic(typeof(GameInstances), "instance", null);
	}

	static object Static(Type t, string name) { return t.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null); }
	static void SetStatic(Type t, string name, object v) { t.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, v); }

	internal static PersistentStore Store { get { return PersistentStore.GetInstance("shibshib"); } }

	/// <summary>A new object with the given components, as a scene holds it.</summary>
	protected static GameObject Make(string name, params Type[] components)
	{
		return new GameObject(name, components);
	}

	public void Dispose() { Host.Reset(); }
}
