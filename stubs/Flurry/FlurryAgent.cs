// Stand-in for the Flurry analytics agent: records the events it is asked to log.
using System.Collections.Generic;
using UnityEngine;

public class FlurryAgent
{
	public static readonly FlurryAgent Instance = new FlurryAgent();
	public readonly List<string> Events = new List<string>();
	static FlurryAgent() { Host.Resetting += () => Instance.Events.Clear(); }
	public void logEvent(string eventName) { Events.Add(eventName); }
}
