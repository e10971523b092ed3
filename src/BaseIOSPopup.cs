/*
 * Adds title and message text to an event-dispatching popup.
 */
using UnityEngine;

public class BaseIOSPopup : EventDispathcer
{
	public string title;
	public string message;
}
