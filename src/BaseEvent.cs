/*
 * String constants naming events; "complete" matches the literal name GameCenterSingleton removes
 * from dialogs.
 */
using UnityEngine;

public class BaseEvent
{
	public const string READY = "ready";
	public const string LOADED = "loaded";
	public const string COMPLETE = "complete";
	public const string ANIMATION_COMPLETE = "ANIMATION_COMPLETE";
	public const string FAILED = "failed";
	public const string CLICK = "click";
}
