// Stand-in for the NGUI user-interface library: widgets keep what the game sets, UIGrid lays out
// its children, UIButton runs its EventDelegates when clicked, tweens move and fade over scaled time.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }
	public string spriteName = "";
	Type _type;
	public virtual Type type { get { return _type; } set { _type = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UITexture : UIWidget
{
	public Material material;
	public Texture mainTexture;
}

public class UIInput : MonoBehaviour { }

public class UIDragScrollView : MonoBehaviour { }

public class UIScrollView : MonoBehaviour
{
	Vector3 start;
	void Awake() { start = transform.localPosition; }
	// Scrolls back to the start: the content's position as it was built.
	public void ResetPosition() { transform.localPosition = start; }
}

public class UIGrid : MonoBehaviour
{
	// Rows are laid out one under another, a cell apart.
	public float cellHeight = 200f;
	public bool sorted, repositionNow;

	void LateUpdate()
	{
		if (!repositionNow) return;
		repositionNow = false;
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform) if (t.gameObject.activeSelf) list.Add(t);
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; i++)
			list[i].localPosition = new Vector3(0, -i * cellHeight, list[i].localPosition.z);
	}
}

public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }
	public void Execute() { if (target && !string.IsNullOrEmpty(methodName)) World.Call(target, methodName, null); }
	public static void Execute(List<EventDelegate> list) { if (list != null) foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute(); }
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public GameObject tweenTarget;
	// The click message (the host or a test calls it): runs onClick when the button is enabled.
	public void OnClick() { if (isActiveAndEnabled) EventDelegate.Execute(onClick); }
}

// Plays from 0 to 1 (forward) or back over duration seconds of scaled time while enabled, then stops.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float factor, dir = 1f;
	public void Play(bool forward) { dir = forward ? 1f : -1f; enabled = true; }
	void Update()
	{
		factor = Mathf.Clamp01(factor + dir * (duration > 0 ? Time.deltaTime / duration : 1f));
		Sample(factor);
		if (factor == (dir > 0 ? 1f : 0f)) enabled = false;
	}
	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void Sample(float f)
	{
		float a = Mathf.Lerp(from, to, f);
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) w.color.a = a;
	}
}
