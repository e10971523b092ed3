// Stand-in for the Orthello tweens: OTTween moves named fields or properties (float, int, Vector2,
// Vector3, Color) of any object over scaled game time with an OTEasing; OT advances it each frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public class OTEasing
{
	readonly Func<float, float> f;
	OTEasing(Func<float, float> f) { this.f = f; }
	internal float Ease(float t) { return f(t); }

	static float Bounce(float t)
	{
		const float n = 7.5625f, d = 2.75f;
		if (t < 1 / d) return n * t * t;
		if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
		t -= 2.625f / d; return n * t * t + 0.984375f;
	}
	public static readonly OTEasing Linear = new OTEasing(t => t);
	public static readonly OTEasing CubicIn = new OTEasing(t => t * t * t);
	public static readonly OTEasing StrongOut = new OTEasing(t => 1 - (float)Math.Pow(1 - t, 5));
	public static readonly OTEasing StrongInOut = new OTEasing(t => t < 0.5f ? 16 * (float)Math.Pow(t, 5) : 1 - (float)Math.Pow(2 - 2 * t, 5) / 2);
	public static readonly OTEasing BounceIn = new OTEasing(t => 1 - Bounce(1 - t));
}

public class OTTween
{
	public delegate void TweenDelegate(OTTween tween);
	public TweenDelegate onTweenFinish;

	class Var { public PropertyInfo p; public FieldInfo f; public object from, to; }
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	readonly object target;
	readonly float duration;
	readonly OTEasing easing;
	readonly List<Var> vars = new List<Var>();
	float elapsed;
	bool running = true;

	public OTTween(object target, float duration, OTEasing easing)
	{
		this.target = target; this.duration = duration; this.easing = easing;
		OT.tweens.Add(this);
	}
	public bool isRunning { get { return running; } }
	public void Stop() { running = false; }

	/// <summary>Tweens the named field or property from its value now to the given value.</summary>
	public OTTween Tween(string name, object to)
	{
		Var v = new Var { p = target.GetType().GetProperty(name, Any) };
		if (v.p == null) v.f = target.GetType().GetField(name, Any);
		if (v.p == null && v.f == null) throw new ArgumentException("OTTween: " + target.GetType().Name + " has no " + name);
		Type t = v.p != null ? v.p.PropertyType : v.f.FieldType;
		v.from = v.p != null ? v.p.GetValue(target) : v.f.GetValue(target);
		v.to = t == typeof(float) ? Convert.ToSingle(to) : t == typeof(int) ? Convert.ToInt32(to)
			: t == typeof(Vector2) && to is Vector3 ? (Vector2)(Vector3)to : t == typeof(Vector3) && to is Vector2 ? (Vector3)(Vector2)to : to;
		vars.Add(v);
		return this;
	}

	/// <summary>One frame: advances by scaled time, applies the eased values, reports the finish.</summary>
	internal void Step(float dt)
	{
		Object o = target as Object;
		if (!ReferenceEquals(o, null) && !o) { running = false; return; }
		elapsed += dt;
		float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
		float e = t >= 1 ? 1 : easing.Ease(t);
		foreach (Var v in vars)
		{
			object val = Lerp(v.from, v.to, e);
			if (v.p != null) v.p.SetValue(target, val); else v.f.SetValue(target, val);
		}
		if (t < 1) return;
		running = false;
		if (onTweenFinish != null) onTweenFinish(this);
	}
	static object Lerp(object a, object b, float e)
	{
		if (a is float) return (float)a + ((float)b - (float)a) * e;
		if (a is int) return (int)Math.Round((int)a + ((int)b - (int)a) * e);
		if (a is Vector2) return (Vector2)a + ((Vector2)b - (Vector2)a) * e;
		if (a is Vector3) return (Vector3)a + ((Vector3)b - (Vector3)a) * e;
		if (a is Color) return (Color)a + ((Color)b - (Color)a) * e;
		return e >= 1 ? b : a;
	}
}
