// Stand-in for the Unity engine (UnityEngine), the host that can't run here: only the members that
// src/ calls, no rendering and no physics. Host is its own: it loads the scenes and runs the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float distance = Distance(current, target);
			return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
		}
		public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// Unity's order: z first, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
		static Quaternion Axis(float x, float y, float z, float degrees)
		{
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin(half);
			return new Quaternion(x * s, y * s, z * s, (float)Math.Cos(half));
		}
		public Vector3 eulerAngles => new Vector3(
			Degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1f, 1f))),
			Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
			Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
		static float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
			var u = new Vector3(q.x, q.y, q.z);
			var t = Cross(u, v) * 2;
			return v + t * q.w + Cross(u, t);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color red => new Color { r = 1, a = 1 };
	}

	public class Object
	{
		string objectName;
		public virtual string name { get => objectName; set => objectName = value; }
		internal virtual bool unloaded => false;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.unloaded;

		/// <summary>
		/// Only a GameObject can be copied here, and any other original throws
		/// InvalidCastException; Unity also instantiates components and other objects.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var copy = ((GameObject)(Object)original).Copy();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.Wake(copy);
			return (T)(Object)copy;
		}

		public static T[] FindObjectsOfType<T>() =>
			Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object
	{
		public Transform transform { get; }
		public GameObject gameObject => this;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal readonly List<Component> components = new List<Component>();
		internal bool isUnloaded;
		internal override bool unloaded => isUnloaded;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.Objects.Add(this);
		}

		/// <summary>
		/// Deactivating here only clears isLive and calls no OnDisable, unlike Unity, which calls
		/// OnDisable on each enabled behaviour.
		/// </summary>
		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (!wasActive && activeInHierarchy) Host.Wake(this);
			if (wasActive && !value)
				foreach (var behaviour in Tree().SelectMany(g => g.components.OfType<MonoBehaviour>())) behaviour.isLive = false;
		}

		/// <summary>
		/// Nothing is called on the new component here. Unity calls Awake and OnEnable at once on
		/// an active object, while this host waits for Wake.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Matches the whole name only; Unity's Find also takes a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => Host.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		/// <summary>
		/// A method that no behaviour has is silently skipped, while Unity by default logs an error
		/// for a message without a receiver.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Call(methodName, value);
		}

		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

		internal GameObject Copy()
		{
			var copy = new GameObject(name + "(Clone)") { tag = tag, activeSelf = activeSelf };
			foreach (var component in components)
			{
				var clone = component.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (var child in transform.children)
			{
				var childCopy = child.gameObject.Copy();
				childCopy.name = child.name;
				childCopy.transform.SetParent(copy.transform);
				childCopy.transform.position = child.position - transform.position;
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool unloaded => gameObject.unloaded;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal virtual Component Clone() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool isAwake, isLive, isStarted;

		public static void print(object message) => Debug.Log(message);

		internal override Component Clone()
		{
			var clone = (MonoBehaviour)base.Clone();
			clone.isAwake = clone.isLive = clone.isStarted = false;
			return clone;
		}

		// The host finds the messages by name, private or public, as Unity does; an exception is
		// logged and the frame goes on.
		internal void Call(string methodName, params object[] args)
		{
			var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try { method?.Invoke(this, method.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
		}
	}

	public class Transform : Component
	{
		Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent { get; private set; }
		internal readonly List<Transform> children = new List<Transform>();

		/// <summary>
		/// Parent rotation and scale are ignored: a child keeps its offset in world axes, where
		/// Unity would rotate that offset with the parent.
		/// </summary>
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Looks up direct children by name only, without Unity's paths.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
		public Transform FindChild(string name) => Find(name);

		public void SetParent(Transform newParent)
		{
			var worldPosition = position;
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
			position = worldPosition;
		}

		public void LookAt(Vector3 worldPosition)
		{
			var d = worldPosition - position;
			double pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)), yaw = Math.Atan2(d.x, d.z);
			rotation = Quaternion.Euler((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
		}
	}

	public class Camera : Behaviour { public float orthographicSize = 5; }
	public class Collider : Component { }
	public class Sprite : Object { }
	public class ScriptableObject : Object { }
	public class TextAsset : Object { public string text; }

	public class AudioSource : Behaviour
	{
		public bool mute;
		public void Play() { if (!mute) Console.WriteLine("play " + name); }
	}

	public class Collision
	{
		public GameObject gameObject { get; }
		public Collision(GameObject gameObject) { this.gameObject = gameObject; }
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory only, so values are lost when the program ends, unlike Unity, which
		/// stores them on disk.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteKey(string key) => values.Remove(key);
	}

	public static class Application
	{
		public static void OpenURL(string url) => Console.WriteLine("open " + url);
		public static void Quit()
		{
			Console.WriteLine("quit");
			Host.Quitting = true;
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			if (Host.Prefabs.TryGetValue(path, out var prefab)) return prefab;
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}

	public static class Input
	{
		public static bool GetMouseButton(int button) => button == 0 && Host.MouseHeld;
		public static float GetAxis(string axisName) => axisName == "Mouse X" ? Host.MouseX : axisName == "Mouse Y" ? Host.MouseY : 0;
	}

	/// <summary>
	/// The host's part, not a Unity name: scenes registered by name as code that builds them,
	/// prefabs for Resources.Load, the pointer, and the frames.
	/// </summary>
	public static class Host
	{
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static readonly Dictionary<string, System.Action> Scenes = new Dictionary<string, System.Action>();
		public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
		public static string Scene;
		public static bool Quitting, MouseHeld;
		public static float MouseX, MouseY;
		internal static string NextScene;

		public static void AddPrefab(string path, GameObject prefab)
		{
			foreach (var g in prefab.Tree()) Objects.Remove(g);
			Prefabs[path] = prefab;
		}

		/// <summary>Drops the old scene, builds the new one, then wakes what stands in it.</summary>
		public static void Load(string name)
		{
			// Old objects are only marked unloaded, with no OnDisable or OnDestroy called, unlike
			// a Unity scene change.
			foreach (var g in Objects) g.isUnloaded = true;
			Objects.Clear();
			Scene = name;
			Console.WriteLine("-- " + name);
			Scenes[name]();
			foreach (var g in Objects.Where(g => g.transform.parent == null).ToList()) Wake(g);
		}

		internal static void Wake(GameObject root)
		{
			foreach (var g in root.Tree().ToList())
				foreach (var behaviour in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (!g.activeInHierarchy) break;
					if (!behaviour.isAwake) { behaviour.isAwake = true; behaviour.Call("Awake"); }
					if (behaviour.enabled && !behaviour.isLive) { behaviour.isLive = true; behaviour.Call("OnEnable"); }
				}
		}

		/// <summary>
		/// One frame: Start before a behaviour's first Update, then Update, then the input that the
		/// host delivers, as the EventSystem does; a scene asked for loads at the end.
		/// </summary>
		public static void Step(float seconds, System.Action input = null)
		{
			Time.deltaTime = seconds * Time.timeScale;
			foreach (var behaviour in Objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
			{
				if (!behaviour.enabled || !behaviour.gameObject.activeInHierarchy) continue;
				if (!behaviour.isStarted) { behaviour.isStarted = true; behaviour.Call("Start"); }
				behaviour.Call("Update");
			}
			input?.Invoke();
			if (NextScene == null) return;
			var next = NextScene;
			NextScene = null;
			Load(next);
		}
	}
}
