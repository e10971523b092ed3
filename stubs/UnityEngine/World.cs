// Stand-in for the engine's player loop: the live objects, the frame loop (Awake, Start,
// FixedUpdate, Update, LateUpdate, OnGUI), Invoke and coroutines, Instantiate, Destroy and scene
// loading. The host drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		class Invocation { public MonoBehaviour target; public string method; public float at, repeat; public bool cancelled; }
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		class Doom { public Object target; public float at; }
		static readonly List<Doom> doomed = new List<Doom>();
		internal static string pendingScene;
		internal static bool inFrame;
		static float fixedAccum;

		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static void Clear()
		{
			foreach (GameObject g in objects.ToArray()) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear(); invokes.Clear(); routines.Clear(); doomed.Clear();
			pendingScene = null; fixedAccum = 0; inFrame = false;
		}

		internal static void Register(GameObject g) { objects.Add(g); }
		internal static void MakeAsset(GameObject g)
		{
			foreach (GameObject h in g.transform.Hierarchy()) { h.asset = true; objects.Remove(h); }
		}

		internal static Type TypeByName(string n)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				// A script's class name, or an engine class by its short name ("AudioSource").
				Type t = a.GetType(n, false) ?? a.GetType("UnityEngine." + n, false);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			throw new ArgumentException("no component class " + n);
		}

		static MethodInfo Method(Type t, string name, bool withArg)
		{
			string key = t.FullName + ":" + name + ":" + withArg;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type s = t; s != null && m == null && s != typeof(MonoBehaviour); s = s.BaseType)
				foreach (MethodInfo mi in s.GetMethods(All | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == (withArg ? 1 : 0)) { m = mi; break; }
			methods[key] = m;
			return m;
		}
		internal static bool Has(Component c, string name) { return Method(c.GetType(), name, false) != null || Method(c.GetType(), name, true) != null; }

		/// <summary>Calls a script's method by name, with or without its one argument; a returned
		/// IEnumerator runs as a coroutine.</summary>
		internal static object Call(Component c, string name, object arg)
		{
			MethodInfo m = arg == null ? Method(c.GetType(), name, false) ?? Method(c.GetType(), name, true) : Method(c.GetType(), name, true) ?? Method(c.GetType(), name, false);
			if (m == null) return null;
			object r;
			try { r = m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { arg } : null); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (r is IEnumerator && c is MonoBehaviour && IsMessage(name))
				return StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			return r;
		}
		static bool IsMessage(string n) { return n == "Start" || n == "Awake" || n.StartsWith("OnCollision") || n.StartsWith("OnTrigger"); }

		/// <summary>While a scene is built, Awake waits until all its objects and their fields are set.</summary>
		internal static bool building;
		internal static void AwakeAll()
		{
			foreach (MonoBehaviour mb in Scripts()) if (!mb.destroyed && !mb.awoken) Awake(mb);
		}
		internal static void Added(Component c)
		{
			if (c.go.asset || building) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && c.go.activeInHierarchy) Awake(mb);
		}
		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake", null);
			if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable", null);
		}
		internal static void ActiveChanged(GameObject g, bool active)
		{
			if (g.asset) return;
			foreach (GameObject h in g.transform.Hierarchy())
			{
				if (h != g && !h.activeSelf) continue;
				foreach (Component c in h.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					if (active && building) continue;
					if (active) { if (!mb.awoken) Awake(mb); else if (mb.enabled) Call(mb, "OnEnable", null); }
					else { if (mb.enabled && mb.awoken) Call(mb, "OnDisable", null); mb.StopAllCoroutines(); }
				}
			}
		}
		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.go == null || !mb.go.activeInHierarchy || mb.go.asset || building) return;
			if (!mb.awoken) { Awake(mb); return; }
			Call(mb, mb.enabled ? "OnEnable" : "OnDisable", null);
		}

		internal static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour && !c.destroyed) l.Add((MonoBehaviour)c);
			return l;
		}
		/// <summary>Sends a message to every active script that has the method; with logErrors, what a
		/// receiver throws is logged (Host.Logs) and the others still get it, as the engine does.</summary>
		internal static void Broadcast(string method, object arg, bool logErrors = false)
		{
			foreach (MonoBehaviour mb in Scripts())
				if (!mb.destroyed && mb.enabled && Has(mb, method))
					try { Call(mb, method, arg); } catch (Exception e) when (logErrors) { Host.Logs.Add(e.ToString()); }
		}
		static void Each(string method)
		{
			foreach (MonoBehaviour mb in Scripts())
				if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, method, null);
		}

		internal static event Action BeforeUpdate;

		/// <summary>One frame of dt real seconds.</summary>
		internal static void Frame(float dt)
		{
			AsFrame(() =>
			{
				Time.Advance(dt);
				foreach (MonoBehaviour mb in Scripts())
					if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start", null); }
				float step = Time.fixedDeltaTime > 0 ? Time.fixedDeltaTime : 0.02f;
				fixedAccum += Time.deltaTime;
				int n = 0;
				// The limit of 50 fixed steps in one frame belongs to this stub; Unity bounds the
				// catch-up through Time.maximumDeltaTime instead.
				while (fixedAccum >= step - 1e-6f && n++ < 50)
				{
					fixedAccum -= step;
					Each("FixedUpdate");
					if (Time.timeScale > 0) Physics.Step(step);
				}
				if (BeforeUpdate != null) BeforeUpdate();
				Each("Update");
				RunInvokes();
				RunCoroutines();
				Each("LateUpdate");
				// Here OnGUI is called once a frame with no event, while Unity calls it at least
				// once for each GUI event, layout and repaint included.
				Each("OnGUI");
				Input.EndFrame();
				GUI.EndFrame();
			});
		}

		/// <summary>Runs work as the engine runs a frame's: what it destroys or loads takes effect at
		/// the end, after all of it has run. Inside a frame it simply runs.</summary>
		internal static void AsFrame(Action work)
		{
			if (inFrame) { work(); return; }
			inFrame = true;
			try { work(); RunDestroys(); }
			finally { inFrame = false; }
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
		}

		// Invoke
		internal static void AddInvoke(MonoBehaviour mb, string m, float t, float repeat)
		{
			invokes.Add(new Invocation { target = mb, method = m, at = Time.time + t, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string m)
		{
			foreach (Invocation i in invokes) if (i.target == (object)mb && (m == null || i.method == m)) i.cancelled = true;
			invokes.RemoveAll(i => i.cancelled);
		}
		static void RunInvokes()
		{
			foreach (Invocation i in invokes.OrderBy(i => i.at).ToArray())
			{
				if (i.cancelled || i.at > Time.time + 1e-5f) continue;
				if (i.target.destroyed) { i.cancelled = true; continue; }
				if (i.repeat > 0) i.at += i.repeat; else i.cancelled = true;
				Call(i.target, i.method, null);
			}
			invokes.RemoveAll(i => i.cancelled);
		}

		// Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e)
		{
			Coroutine c = new Coroutine { owner = mb };
			if (e == null) { c.done = true; return c; }
			c.stack.Push(e);
			mb.coroutines.Add(c);
			routines.Add(c);
			Step(c);
			return c;
		}
		static bool Ready(Coroutine c)
		{
			object w = c.waitingOn;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt - 1e-5f;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			// Every other yield resumes at the next coroutine pass. That includes null,
			// WaitForEndOfFrame and WaitForFixedUpdate. So yield null in a coroutine started
			// during Update resumes later in the same frame, whereas Unity waits for the next
			// frame. Unity also resumes WaitForEndOfFrame at the end of the frame and
			// WaitForFixedUpdate after a fixed step.
			return true;
		}
		static void RunCoroutines()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done || c.owner.destroyed) { c.done = true; continue; }
				if (Ready(c)) Step(c);
			}
			routines.RemoveAll(c => c.done);
		}
		static void Step(Coroutine c)
		{
			while (c.stack.Count > 0 && !c.done)
			{
				IEnumerator e = c.stack.Peek();
				if (!e.MoveNext()) { c.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.waitingOn = y;
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			c.done = true;
			c.owner.coroutines.Remove(c);
		}

		// Destroy
		internal static void DestroyLater(Object o, float t) { doomed.Add(new Doom { target = o, at = Time.time + t }); if (!inFrame && t <= 0) RunDestroys(); }
		static void RunDestroys()
		{
			foreach (Doom d in doomed.ToArray())
				if (d.at <= Time.time + 1e-5f) { doomed.Remove(d); if (!Object.IsNull(d.target)) DestroyNow(d.target); }
		}
		internal static void DestroyNow(Object o)
		{
			if (o is GameObject)
			{
				GameObject g = (GameObject)o;
				foreach (GameObject h in g.transform.Hierarchy().Reverse())
				{
					foreach (Component c in h.components.ToArray()) { if (c is MonoBehaviour && h.activeInHierarchy && ((MonoBehaviour)c).awoken) Call(c, "OnDestroy", null); c.destroyed = true; }
					h.destroyed = true;
					objects.Remove(h);
				}
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			}
			else if (o is Component && !(o is Transform))
			{
				Component c = (Component)o;
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call(c, "OnDestroy", null);
				c.destroyed = true;
				if (c.go != null) c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		// Finding
		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject g in objects)
					if (!g.destroyed && g.activeInHierarchy && g.name == parts[0] && (!name.StartsWith("/") || g.transform.parent == null))
					{
						Transform t = g.transform.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject g in objects) if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		internal static GameObject[] FindTagged(string tag) { return objects.Where(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray(); }
		internal static List<Object> FindAll(Type type)
		{
			List<Object> l = new List<Object>();
			foreach (GameObject g in objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) l.Add(g);
				foreach (Component c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
			}
			return l;
		}

		// Instantiate
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.transform.lpos = pos ?? src.transform.position;
			copy.transform.lrot = rot ?? src.transform.rotation;
			copy.transform.lscale = src.transform.lossyScale;
			foreach (KeyValuePair<Object, Object> kv in map.ToArray()) if (kv.Value is Component && !(kv.Value is Transform)) Remap((Component)kv.Value, kv.Key, map);
			if (copy.activeInHierarchy && !building)
				foreach (GameObject h in copy.transform.Hierarchy().ToArray())
					if (h.activeInHierarchy) foreach (Component c in h.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) Awake((MonoBehaviour)c);
			return map[original];
		}
		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name);
			if (parent != null) { g.transform.SetParent(parent, false); }
			if (!src.activeSelf) g.SetActive(false);
			g.tag = src.tag; g.layer = src.layer;
			g.transform.lpos = src.transform.lpos; g.transform.lrot = src.transform.lrot; g.transform.lscale = src.transform.lscale;
			map[src] = g; map[src.transform] = g.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				if (c is Behaviour) ((Behaviour)n).enabled = ((Behaviour)c).enabled;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, g.transform, map);
			return g;
		}
		/// <summary>Copies the serialized fields (public, or marked SerializeField) of the original,
		/// pointing references into the copied hierarchy at the copies.</summary>
		static void Remap(Component n, Object original, Dictionary<Object, Object> map)
		{
			for (Type t = n.GetType(); t != null && t.Assembly != typeof(World).Assembly; t = t.BaseType)
				CopyFields(t, original, n, map);
			for (Type t = n.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				if (t.Assembly == typeof(World).Assembly) CopyFields(t, original, n, map);
		}
		static void CopyFields(Type t, object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && t.Assembly != typeof(World).Assembly)) continue;
				if (t.Assembly == typeof(World).Assembly && (f.Name == "go" || f.Name == "awoken" || f.Name == "started" || f.Name == "coroutines" || f.Name == "destroyed")) continue;
				object v = CopyValue(f.GetValue(from), map);
				// Each renderer gets its own copy of its material, as in the engine.
				if (v is Material && to is Renderer) v = ((Material)v).Copy();
				f.SetValue(to, v);
			}
		}
		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null) { Array b = (Array)a.Clone(); for (int i = 0; i < b.Length; i++) b.SetValue(CopyValue(b.GetValue(i), map), i); return b; }
			IList list = v as IList;
			if (list != null && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in list) copy.Add(CopyValue(x, map));
				return copy;
			}
			return v;
		}

		// Scenes
		internal static void LoadScene(string name)
		{
			if (inFrame) { pendingScene = name; return; }
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.keep) DestroyNow(g);
			invokes.RemoveAll(i => i.target.destroyed);
			routines.RemoveAll(c => c.owner.destroyed);
			// The engine finds a scene by its name in any letter case.
			name = Host.SceneOrder.Find(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) ?? name;
			Application.SetLoaded(name);
			Time.LevelLoaded();
			Host.SceneWasLoaded(name);
		}
	}
}
