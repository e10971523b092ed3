/*
 * Event record: a name, an untyped payload, and its dispatching object.
 */
using UnityEngine;

public class CEvent
{
	public string name;
	public object data;
	public object dispatcher;
}
