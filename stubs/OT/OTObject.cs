// Stand-in for the Orthello 2D sprite library's objects: OTObject, OTSprite, OTTextSprite,
// OTAnimatingSprite and OTAnimation. Sprite values map onto the transform (position x,y, depth z,
// rotation z angle, size as local scale) and the renderer (visible, alpha, tint, image).
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class OTObject : MonoBehaviour
{
	public delegate void ObjectDelegate(OTObject owner);
	public enum Pivot { Center, TopLeft, BottomLeft }

	// Pointer events, raised by OT from the pointer's hit test (not copied by Instantiate).
	[NonSerialized] public ObjectDelegate onInput, onDragStart, onDragging, onDragEnd, onMouseExitOT, onExit;
	public bool draggable;
	/// <summary>Where a drag may move the object's position; an empty rect means anywhere.</summary>
	public Rect worldBounds;
	public Pivot pivot = Pivot.Center;

	void Awake() { OT.Hook(); if (GetComponent<Renderer>() == null) gameObject.AddComponent<MeshRenderer>(); }

	internal Renderer R { get { Renderer r = GetComponent<Renderer>(); return r != null ? r : gameObject.AddComponent<MeshRenderer>(); } }

	public Vector2 position
	{
		get { return transform.position; }
		set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
	}
	public Vector2 size
	{
		get { return transform.localScale; }
		set { transform.localScale = new Vector3(value.x, value.y, transform.localScale.z); }
	}
	public float rotation
	{
		get { return transform.eulerAngles.z; }
		set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
	}
	public int depth
	{
		get { return Mathf.RoundToInt(transform.position.z); }
		set { Vector3 p = transform.position; transform.position = new Vector3(p.x, p.y, value); }
	}
	public int _depth { get { return depth; } set { depth = value; } }
	public bool visible { get { return R.enabled; } set { R.enabled = value; } }

	/// <summary>The world rectangle the pointer hits: world position and scale, placed by the pivot.</summary>
	internal Rect WorldRect()
	{
		Vector3 p = transform.position, s = transform.lossyScale;
		float w = Mathf.Abs(s.x), h = Mathf.Abs(s.y);
		if (pivot == Pivot.TopLeft) return new Rect(p.x, p.y - h, w, h);
		if (pivot == Pivot.BottomLeft) return new Rect(p.x, p.y, w, h);
		return new Rect(p.x - w / 2, p.y - h / 2, w, h);
	}
	internal bool TakesInput { get { return draggable || onInput != null || onDragStart != null || onDragging != null || onDragEnd != null || onMouseExitOT != null || onExit != null; } }
}

public class OTSprite : OTObject
{
	public int frameIndex;
	public string materialReference = "transparent";
	public bool transparent, _additive, _flipHorizontal;
	public Object _spriteContainer;
	public Object spriteContainer { get { return _spriteContainer; } set { _spriteContainer = value; } }
	public float alpha
	{
		get { return R.material.color.a; }
		set { Color c = R.material.color; R.material.color = new Color(c.r, c.g, c.b, value); }
	}
	public Color _tintColor { get { return R.material.color; } set { R.material.color = value; } }
	public Texture image { get { return R.material.mainTexture; } set { R.material.mainTexture = value; } }
	public Texture texture { get { return image; } set { image = value; } }
}

public class OTTextSprite : OTSprite
{
	public string text = "";
}

/// <summary>A frame animation: frameCount frames at fps frames a second.</summary>
public class OTAnimation : MonoBehaviour
{
	public float fps = 30;
	public int frameCount = 1;
	public float duration { get { return frameCount / fps; } }
}

public class OTAnimatingSprite : OTSprite
{
	public OTAnimation animation;
	public bool looping = true, _startAtRandomFrame;
	[NonSerialized] public ObjectDelegate onAnimationFinish;
	bool playing;
	int first, last;
	float time;

	public bool isPlaying { get { return playing; } }
	public void Play() { if (animation != null) Play(0, animation.frameCount - 1); }
	public void Play(OTAnimation a) { animation = a; Play(); }
	/// <summary>Plays frames start..end of the animation.</summary>
	public void Play(int start, int end)
	{
		if (animation == null) return;
		first = start; last = Math.Max(start, end);
		time = _startAtRandomFrame ? Random.Range(0, last - first + 1) / animation.fps : 0;
		frameIndex = first + (int)(time * animation.fps);
		playing = true;
	}
	public void Stop() { playing = false; }

	void Start() { if (!playing) Play(); }
	void Update()
	{
		if (!playing || animation == null) return;
		time += Time.deltaTime;
		int n = last - first + 1;
		float len = n / animation.fps;
		if (time >= len)
		{
			if (looping) time %= len;
			else
			{
				playing = false; frameIndex = last;
				if (onAnimationFinish != null) onAnimationFinish(this);
				return;
			}
		}
		frameIndex = first + Math.Min(n - 1, (int)(time * animation.fps));
	}
}
