// Stand-in for the engine's built-in components and assets: renderers, materials, textures,
// audio, physics bodies and colliders, GUI elements, particles, cameras. They keep the values
// the game sets; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Texture : Object
	{
		public int width = 1, height = 1;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D() { }
		public byte[] data;
		public bool LoadImage(byte[] bytes) { data = bytes; return bytes != null && bytes.Length > 0; }
	}
	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		public Texture mainTexture;
		public Material() { }
		public Material(Shader s) { shader = s; }
		internal Material Copy() { return (Material)MemberwiseClone(); }
	}
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material _material;
		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
		/// <summary>Without a renderer of its own, an enabled object counts as seen by the camera.</summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}
	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }
	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public bool loop = true;
		public float startSize = 1;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, playOnAwake = true;
		public int priority = 128;
		bool playing;
		float startedAt;
		/// <summary>A clip plays for its length unless it loops.</summary>
		public bool isPlaying { get { return playing && (loop || clip == null || Time.realtimeSinceStartup - startedAt < clip.length); } }
		/// <summary>How many times Play was asked; a test reads it.</summary>
		public int playCount;
		public void Play() { playing = true; startedAt = Time.realtimeSinceStartup; playCount++; }
		public void Stop() { playing = false; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 384;
		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera")) { Camera c = g.GetComponent<Camera>(); if (c != null) return c; }
				return null;
			}
		}
	}

	public class GUIElement : Behaviour
	{
		/// <summary>The element's screen rectangle, for hit tests.</summary>
		public Rect pixelInset;
		public bool HitTest(Vector3 screenPosition) { return enabled && pixelInset.Contains(screenPosition); }
	}
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class GUIText : GUIElement
	{
		public string text = "";
		public Color color = Color.white;
		public TextAnchor anchor;
		public Vector2 pixelOffset;
		public int fontSize;
	}
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = Color.white;
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	/// <summary>Keeps the body's values; there is no simulation: forces change velocity, which the
	/// game reads back.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1, drag, angularDrag = 0.05f, sleepVelocity = 0.14f;
		public bool useGravity = true, isKinematic;
		bool sleeping;
		public bool IsSleeping() { return sleeping; }
		public void Sleep() { sleeping = true; velocity = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			sleeping = false;
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: velocity += f * (dt / mass); break;
				case ForceMode.Acceleration: velocity += f * dt; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				default: velocity += f; break;
			}
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddTorque(new Vector3(x, y, z), mode); }
		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) { if (!isKinematic) sleeping = false; }
		public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force) { AddTorque(transform.rotation * t, mode); }
		/// <summary>Pushes the body away from the explosion, weaker with distance; nothing beyond
		/// the radius.</summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
		{
			Vector3 d = transform.position - position;
			float dist = d.magnitude;
			if (radius > 0 && dist > radius) return;
			float fall = radius > 0 ? 1 - dist / radius : 1;
			Vector3 dir = dist > 1e-4f ? d / dist : Vector3.up;
			dir.y += upwardsModifier * 0.1f;
			AddForce(dir.normalized * force * fall, mode);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		/// <summary>Reach of the collider around its object's position, for overlap tests.</summary>
		public float radius = 0.5f;
	}
	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { }

	public class Collision
	{
		public Collider collider;
		public Vector3 impactForceSum;
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force, relativeForce;
	}
	public class Joint : Component
	{
		public float breakForce = float.PositiveInfinity;
	}
	public class HingeJoint : Joint
	{
		public bool useMotor;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		/// <summary>The enabled colliders whose reach meets the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			List<Collider> l = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Vector3.Distance(c.transform.position, position) <= radius + c.radius) l.Add(c);
			return l.ToArray();
		}
		/// <summary>Bodies are not simulated; drag slows what was pushed.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>())
				if (r.drag > 0) r.velocity *= Mathf.Clamp01(1 - r.drag * dt);
		}
		/// <summary>Delivers a contact the host reports to both sides' scripts; a joint on either
		/// side whose break force the impact exceeds breaks. As in the engine's frame, what a side
		/// destroys goes only after both sides have heard the contact.</summary>
		internal static void Contact(Collider a, Collider b, float force)
		{
			World.AsFrame(() => { Deliver(a, b, force); Deliver(b, a, force); Break(a, force); Break(b, force); });
		}
		/// <summary>As the engine does: OnJointBreak with the applied force to the joint's object's
		/// scripts, then the joint is removed.</summary>
		static void Break(Collider c, float force)
		{
			if (Object.IsNull(c)) return;
			foreach (Joint j in c.GetComponents<Joint>())
				if (force > j.breakForce)
				{
					foreach (Component m in c.gameObject.components.ToArray())
						if (m is MonoBehaviour && !m.destroyed) World.Call(m, "OnJointBreak", force);
					Object.Destroy(j);
				}
		}
		static void Deliver(Collider self, Collider other, float force)
		{
			if (Object.IsNull(self) || Object.IsNull(other) || !self.gameObject.activeInHierarchy) return;
			bool trigger = self.isTrigger || other.isTrigger;
			Collision col = new Collision { collider = other, impactForceSum = new Vector3(0, force, 0) };
			foreach (Component c in self.gameObject.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && ((MonoBehaviour)c).enabled)
				{
					if (trigger) World.Call(c, "OnTriggerEnter", other);
					else World.Call(c, "OnCollisionEnter", col);
				}
		}
	}
}
