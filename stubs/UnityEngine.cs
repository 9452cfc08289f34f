// Stand-in for the Unity engine: the members that the scripts call, and Engine, the host's part:
// levels built by name, frames, coroutines, messages, and a printed line for all that a screen or speaker would show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		/// <summary>
		/// Prints full float values, unlike Unity, which rounds each to one decimal.
		/// </summary>
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Bounds { public Vector3 extents; }

	public struct Color { public float r, g, b, a; }

	public class AudioClip { public string name; }

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class GameObject {
		public string name;
		public bool active = true;
		public Transform transform;
		public List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Awake and OnEnable run only through Engine.Load, after the whole level is built, unlike
		/// Unity, which calls them within AddComponent.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.Find(c => c.GetType().Name == type); }

		/// <summary>
		/// Only public methods of MonoBehaviour components are reached, through Engine.Call,
		/// whereas Unity's SendMessage also calls non-public ones.
		/// </summary>
		public void SendMessage(string method, object value = null) {
			bool received = false;
			foreach (Component c in components.ToArray()) received |= Engine.Call(c, method, value);
			if (!received) Debug.LogError("SendMessage " + method + " has no receiver!");
		}
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(IEnumerator routine) { Engine.Step(routine); }
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 position {
			// Parent rotation and scale are ignored, and world position is just the sum of local
			// positions, unlike Unity's Transform.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
	}

	public class AudioSource : Component {
		public float volume = 1;
		public void PlayOneShot(AudioClip clip) { Engine.Print("Sound " + clip.name + " at volume " + volume); }
	}

	public static class Time {
		public static float timeScale = 1, deltaTime, time;
	}

	public static class Screen {
		public static int width = 960, height = 640;
	}

	public static class Debug {
		public static void Log(object message) { Engine.Print(message.ToString()); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
	}

	public static class Application {
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}

	public static class WWW {
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	public static class PlayerPrefs {
		const string file = "prefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				if (prefs == null) prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
				return prefs;
			}
		}

		public static int GetInt(string key) { int v; Prefs.TryGetValue(key, out v); return v; }
		/// <summary>
		/// Each write saves the file at once, whereas Unity keeps changes until PlayerPrefs.Save or
		/// quitting.
		/// </summary>
		public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		static void Save() { File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value)); }
	}

	public static class Engine {
		public const float step = 0.02f;
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		public static List<string> log = new List<string>();
		public static string pendingLevel;
		static List<KeyValuePair<IEnumerator, float>> routines = new List<KeyValuePair<IEnumerator, float>>();

		public static void Print(string line) { log.Add(line); Console.WriteLine(line); }

		// Calls a public method by name where the component has it, converting the value to its parameter; an IEnumerator it returns runs as a coroutine.
		public static bool Call(Component c, string method, object value) {
			MethodInfo m = c is MonoBehaviour ? c.GetType().GetMethod(method) : null;
			if (m == null) return false;
			ParameterInfo[] p = m.GetParameters();
			object[] args = p.Length == 0 ? null : new object[] { p[0].ParameterType.IsEnum ? Enum.Parse(p[0].ParameterType, value.ToString()) : Convert.ChangeType(value, p[0].ParameterType, CultureInfo.InvariantCulture) };
			IEnumerator routine = m.Invoke(c, args) as IEnumerator;
			if (routine != null) Step(routine);
			return true;
		}

		// Runs a coroutine to its next yield and sets when it resumes, in scaled time.
		public static void Step(IEnumerator routine) {
			if (!routine.MoveNext()) return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			routines.Add(new KeyValuePair<IEnumerator, float>(routine, Time.time + (wait == null ? 0 : wait.seconds)));
		}

		public static void Load(string name) {
			foreach (GameObject o in objects) foreach (Component c in o.components) Call(c, "OnDisable", null);
			objects.Clear();
			routines.Clear();
			Print("Level loaded: " + name);
			Action build;
			if (levels.TryGetValue(name, out build)) build();
			foreach (string method in new[] { "Awake", "OnEnable", "Start" })
				foreach (GameObject o in objects.ToArray()) foreach (Component c in o.components.ToArray()) Call(c, method, null);
		}

		public static void Frame() {
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (string method in new[] { "Update", "LateUpdate" })
				foreach (GameObject o in objects.ToArray()) if (o.active) foreach (Component c in o.components.ToArray()) Call(c, method, null);
			foreach (KeyValuePair<IEnumerator, float> r in routines.ToArray()) if (Time.time >= r.Value) { routines.Remove(r); Step(r.Key); }
			if (pendingLevel != null) { string name = pendingLevel; pendingLevel = null; Load(name); }
		}
	}
}
