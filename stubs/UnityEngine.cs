// Stand-in for the Unity engine: what the scripts in src/ call, and Engine, which runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Only a GameObject can be cloned here, and only its own components are copied, not its
	/// children, unlike Unity, which also accepts a component and clones the whole hierarchy under
	/// the object.
	/// </summary>
	public class Object
	{
		internal Object Clone() { return (Object)MemberwiseClone(); }

		// Copies the object and each component's fields; a copied Renderer gets its own Material.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var o = (GameObject)original;
			var g = new GameObject(o.name + "(Clone)") { tag = o.tag, layer = o.layer, activeSelf = o.activeSelf };
			g.components.Clear();
			foreach (var c in o.components)
			{
				var k = (Component)c.Clone();
				k.gameObject = g;
				g.components.Add(k);
				if (k is Transform) g.transform = (Transform)k;
				if (k is Renderer) ((Renderer)k).material = (Material)((Renderer)k).material.Clone();
				if (k is MonoBehaviour) ((MonoBehaviour)k).awoken = ((MonoBehaviour)k).started = false;
			}
			g.transform.position = position;
			g.transform.rotation = rotation;
			Engine.Awaken(g);
			return g;
		}

		/// <summary>
		/// The object leaves at the end of the first frame whose time reaches Time.time + t; a
		/// component passed here fails the cast, where Unity would destroy only that component.
		/// </summary>
		public static void Destroy(Object obj, float t = 0)
		{
			Engine.dying.Add(Tuple.Create((GameObject)obj, Time.time + t));
		}

		/// <summary>
		/// Takes only a component here; Unity also accepts a GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((Component)target).gameObject.kept = true;
		}
	}

	public class GameObject : Object
	{
		public string name, tag;
		public int layer;
		public bool activeSelf = true;
		public Transform transform;
		internal bool kept, gone;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && !gone && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool Under(GameObject root)
		{
			for (var t = transform; t != null; t = t.parent)
				if (t.gameObject == root) return true;
			return false;
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			foreach (var g in Engine.scene.Where(g => g.Under(this)).ToList()) Engine.Awaken(g);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T GetComponentInChildren<T>()
		{
			return Engine.scene.Where(g => g.Under(this) && g.activeInHierarchy).OrderBy(g => g != this)
				.SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
		}

		// Unity promises no order among objects of one name; this looks at the newest first.
		public static GameObject Find(string name)
		{
			return Engine.scene.LastOrDefault(g => g.activeInHierarchy && g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.scene.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine)
		{
			var r = new Engine.Routine { owner = this, body = routine };
			Engine.routines.Add(r);
			r.Step();
		}
	}

	public class Transform : Component
	{
		public Vector3 position, localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		/// <summary>
		/// Positions here are world positions that do not follow the parent, unlike Unity, where a
		/// child moves with its parent.
		/// </summary>
		public void SetParent(Transform p) { parent = p; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// v + w t + u × t, where u = (x, y, z) and t = 2 u × v.
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
			return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz,
				v.z + q.w * tz + q.x * ty - q.y * tx);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static Quaternion rotation
		{
			get
			{
				var q = new float[4].Select(f => (float)random.NextDouble() - 0.5f).ToArray();
				var n = (float)Math.Sqrt(q.Sum(f => f * f));
				return new Quaternion(q[0] / n, q[1] / n, q[2] / n, q[3] / n);
			}
		}
	}

	public struct Color
	{
		public float r, g, b;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public class Material : Object { public Color color; }
	public class Renderer : Component { public Material material = new Material(); }

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>();
		internal static IDictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>
		/// Any name counts as a button here, where Unity throws for a button or axis not set up in
		/// its input settings.
		/// </summary>
		public static bool GetButtonDown(string name) { return held.Contains(name) && !last.Contains(name); }
		public static bool GetButtonUp(string name) { return last.Contains(name) && !held.Contains(name); }

		public static float GetAxis(string name)
		{
			float value;
			return axes.TryGetValue(name, out value) ? value : 0;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public bool isKinematic;
		public Vector3 velocity;
		/// <summary>
		/// The body moves at once here, where Unity moves it during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force * (1 / mass); }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
	}

	public class BoxCollider : Collider { }
	public class HingeJoint : Component { public bool useMotor; }
	public class Collision { public Rigidbody rigidbody; }
	public struct RaycastHit { public Transform transform; }
	public struct Ray { }

	public static class Physics
	{
		/// <summary>
		/// The orientation is ignored and the sweep is an axis-aligned box, unlike Unity, which
		/// turns the box by it.
		/// </summary>
		public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction,
			Quaternion orientation, float maxDistance, int layerMask)
		{
			// The swept box: from center to center + direction * maxDistance.
			var half = maxDistance / 2;
			var middle = center + direction * half;
			var reach = new Vector3(halfExtents.x + Math.Abs(direction.x) * half,
				halfExtents.y + Math.Abs(direction.y) * half, halfExtents.z + Math.Abs(direction.z) * half);
			return Engine.Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Engine.Meet(c, middle, reach))
				.Select(c => new RaycastHit { transform = c.transform }).ToArray();
		}
	}

	public static class Application
	{
		public static void LoadLevel(string name)
		{
			foreach (var g in Engine.scene.Where(g => !g.Kept()).ToList()) Engine.Remove(g);
			Engine.LevelBuilder(name);
		}
	}

	// The engine's own part: the scene, and frames in Unity's order.
	public static class Engine
	{
		// Builds the named level's objects; Application.LoadLevel calls it.
		public static Action<string> LevelBuilder;

		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Tuple<GameObject, float>> dying = new List<Tuple<GameObject, float>>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float due;

			public void Step()
			{
				if (!body.MoveNext()) { routines.Remove(this); return; }
				var wait = body.Current as WaitForSeconds;
				due = Time.time + (wait == null ? 0 : wait.seconds);
			}
		}

		// Empties the scene and resets time and input.
		public static void Reset()
		{
			scene.Clear();
			routines.Clear();
			dying.Clear();
			touching.Clear();
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.held.Clear();
			Input.last.Clear();
			Input.axes.Clear();
		}

		// Runs one frame of 0.02 s with these buttons held and these axis values.
		public static void Frame(IEnumerable<string> buttons, IDictionary<string, float> axes)
		{
			Input.last = Input.held;
			Input.held = new HashSet<string>(buttons);
			Input.axes = axes;
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var g in scene.ToList()) Awaken(g);
			if (Time.deltaTime > 0) Simulate();
			var live = scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(b => b.enabled).ToList();
			foreach (var b in live.Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (var b in live.Where(b => b.enabled && b.gameObject.activeInHierarchy)) Call(b, "Update");
			routines.RemoveAll(r => r.owner.gameObject.gone);
			foreach (var r in routines.Where(r => Time.time >= r.due).ToList()) r.Step();
			foreach (var d in dying.Where(d => Time.time >= d.Item2).ToList())
			{
				dying.Remove(d);
				Remove(d.Item1);
			}
		}

		internal static void Awaken(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
			{
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		internal static bool Kept(this GameObject g)
		{
			return scene.Any(k => k.kept && g.Under(k));
		}

		// The object and its children leave the scene.
		internal static void Remove(GameObject root)
		{
			// No OnDestroy is sent here, unlike Unity.
			foreach (var g in scene.Where(g => g.Under(root)).ToList())
			{
				g.gone = true;
				scene.Remove(g);
			}
		}

		internal static List<Collider> Colliders()
		{
			return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>())
				.Where(c => c.enabled).ToList();
		}

		// Whether the collider's box, its position ± localScale / 2, meets the box center ± half.
		internal static bool Meet(Collider c, Vector3 center, Vector3 half)
		{
			var p = c.transform.position;
			var s = c.transform.localScale * 0.5f;
			return Math.Abs(p.x - center.x) < s.x + half.x && Math.Abs(p.y - center.y) < s.y + half.y
				&& Math.Abs(p.z - center.z) < s.z + half.z;
		}

		static void Simulate()
		{
			// There is no gravity here, and overlapping bodies are never pushed apart, unlike
			// Unity.
			foreach (var r in scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()))
				if (!r.isKinematic) r.transform.position = r.transform.position + r.velocity * Time.deltaTime;
			var colliders = Colliders();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (var i = 0; i < colliders.Count; i++)
				for (var j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.GetComponent<Rigidbody>(), rb = b.GetComponent<Rigidbody>();
					if (ra == null && rb == null || !Meet(a, b.transform.position, b.transform.localScale * 0.5f))
						continue;
					if (a.isTrigger || b.isTrigger)
					{
						var pair = Tuple.Create(a, b);
						now.Add(pair);
						if (touching.Contains(pair)) continue;
						Send(a.gameObject, "OnTriggerEnter", b);
						Send(b.gameObject, "OnTriggerEnter", a);
					}
					else
					{
						// Touching solid bodies get only OnCollisionStay, every frame, and
						// triggers only OnTriggerEnter, with no other enter, stay or exit
						// messages, unlike Unity, which sends those too.
						Send(a.gameObject, "OnCollisionStay", new Collision { rigidbody = rb });
						Send(b.gameObject, "OnCollisionStay", new Collision { rigidbody = ra });
					}
				}
			touching = now;
		}

		static void Send(GameObject g, string message, object argument)
		{
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, message, argument);
		}

		// Calls a message by name, private too, on a behaviour that has it.
		static void Call(MonoBehaviour b, string message, params object[] arguments)
		{
			var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arguments, null);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text; }
}
