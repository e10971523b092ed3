// Stand-in for the Orthello 2D sprite library's manager: OT (the view, the per-frame run of tweens,
// view following and pointer input on sprites), OTView and OTSound.
using System.Collections.Generic;
using UnityEngine;

public static class OT
{
	public static readonly OTView view = new OTView();
	internal static readonly List<OTTween> tweens = new List<OTTween>();
	static bool hooked;
	static OTObject dragged, hovered;
	static Vector2 grab;

	static OT() { Hook(); }
	internal static void Hook()
	{
		if (hooked) return;
		hooked = true;
		World.BeforeUpdate += Frame;
		Host.Resetting += Reset;
	}
	static void Reset()
	{
		tweens.Clear();
		view.zoom = 0; view.movementTarget = null; view.alwaysPixelPerfect = true; view.stored = Vector2.zero;
		dragged = hovered = null;
		OTSound.Played.Clear();
	}

	// Screen -> world: world = view.position + (screen - screen centre) * unitsPerPixel, where
	// unitsPerPixel = (1 - zoom) * 768 / Screen.height: the view is 768 units high at zoom 0 and
	// 1 - zoom times that when zoomed (the game counter-scales its HUD by 1 - zoom, Sky_Scale).
	static float UnitsPerPixel { get { return (1 - view.zoom) * 768f / Screen.height; } }
	static Vector2 ScreenToWorld(Vector3 s)
	{
		return view.position + new Vector2(s.x - Screen.width / 2f, s.y - Screen.height / 2f) * UnitsPerPixel;
	}
	/// <summary>The screen point (pixels) where a world point shows, for the host and tests.</summary>
	public static Vector3 WorldToScreen(Vector2 w)
	{
		Vector2 d = (w - view.position) / UnitsPerPixel;
		return new Vector3(d.x + Screen.width / 2f, d.y + Screen.height / 2f, 0);
	}

	static void Frame()
	{
		Pointer();
		foreach (OTTween t in tweens.ToArray()) if (t.isRunning) t.Step(Time.deltaTime);
		tweens.RemoveAll(t => !t.isRunning);
		GameObject g = view.movementTarget;
		if (g != null) view.position = g.transform.position;
	}

	static void Raise(OTObject.ObjectDelegate d, OTObject o) { if (d != null && o) d(o); }
	/// <summary>The input-taking sprite under the pointer nearest the camera (lowest depth).</summary>
	static OTObject Hit(Vector2 w)
	{
		OTObject best = null;
		foreach (OTObject o in Object.FindObjectsOfType<OTObject>())
			if (o.enabled && o.TakesInput && o.WorldRect().Contains(w) && (best == null || o.transform.position.z < best.transform.position.z)) best = o;
		return best;
	}
	static void Pointer()
	{
		bool down = Input.GetMouseButtonDown(0), held = Input.GetMouseButton(0), up = Input.GetMouseButtonUp(0);
		if (!down && !held && !up) { hovered = null; return; }
		Vector2 w = ScreenToWorld(Input.mousePosition);
		OTObject hit = Hit(w);
		if (hovered && hovered != hit) { Raise(hovered.onMouseExitOT, hovered); Raise(hovered.onExit, hovered); }
		hovered = held ? hit : null;
		if (down && hit != null)
		{
			if (hit.draggable) { dragged = hit; grab = hit.position - w; Raise(hit.onDragStart, hit); }
			Raise(hit.onInput, hit);
		}
		else if (held && dragged)
		{
			if (!dragged.draggable) { dragged = null; return; }
			Vector2 p = w + grab;
			Rect b = dragged.worldBounds;
			if (b.width > 0 || b.height > 0) p = new Vector2(Mathf.Clamp(p.x, b.xMin, b.xMax), Mathf.Clamp(p.y, b.yMin, b.yMax));
			dragged.position = p;
			Raise(dragged.onDragging, dragged);
		}
		if (up)
		{
			if (hit != null) Raise(hit.onInput, hit);
			if (dragged) Raise(dragged.onDragEnd, dragged);
			dragged = null;
		}
	}
}

/// <summary>The 2D view: zoom (0 normal, below 0 out) and position, which is the main camera's x,y.</summary>
public class OTView
{
	public float zoom;
	public GameObject movementTarget;
	public bool alwaysPixelPerfect = true;
	internal Vector2 stored;
	public Vector2 position
	{
		get { Camera c = Camera.main; return c != null ? (Vector2)c.transform.position : stored; }
		set
		{
			stored = value;
			Camera c = Camera.main;
			if (c != null) c.transform.position = new Vector3(value.x, value.y, c.transform.position.z);
		}
	}
}

/// <summary>A sound by name; what the game plays is recorded in Played.</summary>
public class OTSound
{
	public static readonly List<OTSound> Played = new List<OTSound>();
	public readonly string name;
	public float volume = 1, pitch = 1, pan;
	public OTSound(string name) { this.name = name; }
	public void Idle() { }
	public void Volume(float v) { volume = v; }
	public void Pitch(float p) { pitch = p; }
	public void Pan(float p) { pan = p; }
	public void PlayClone() { Played.Add(this); }
}
