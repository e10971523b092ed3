// Stand-in for the iOS Native plug-in's classes the game names (EventDispathcer, IOSDialog,
// IOSDialogResult, IOSNative): nothing native runs on this build, so they record what they are asked.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDispathcer : MonoBehaviour
{
	/// <summary>The event names whose listeners were removed.</summary>
	public static readonly List<string> RemovedListeners = new List<string>();
	static EventDispathcer() { Host.Resetting += () => RemovedListeners.Clear(); }
	public void removeEventListner(string eventName, Delegate listener) { RemovedListeners.Add(eventName); }
}

public class IOSDialog : EventDispathcer { }

public enum IOSDialogResult { RESULT_OK }

public static class IOSNative
{
	public static readonly List<int> AwardedAchievements = new List<int>();
	static IOSNative() { Host.Resetting += () => AwardedAchievements.Clear(); }
	public static void quaravelAwarAchievement(int id) { AwardedAchievements.Add(id); }
}
