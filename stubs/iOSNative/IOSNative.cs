// Stand-in for the iOS Native plug-in's classes the game names (EventDispathcer, IOSDialog,
// IOSDialogResult, IOSNative): nothing native runs on this build; IOSNative records the achievements it
// is asked to award.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDispathcer : MonoBehaviour
{
	public void removeEventListner(string eventName, Delegate listener) { }
}

public class IOSDialog : EventDispathcer { }

public enum IOSDialogResult { RESULT_OK }

public static class IOSNative
{
	public static readonly List<int> AwardedAchievements = new List<int>();
	static IOSNative() { Host.Resetting += () => AwardedAchievements.Clear(); }
	public static void quaravelAwarAchievement(int id) { AwardedAchievements.Add(id); }
}
