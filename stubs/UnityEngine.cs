// Stand-in for the Unity engine (namespace UnityEngine): only the members that the game's scripts
// call, plus Engine, which lets the console start play the engine's part: it holds the scene's
// objects and runs one frame at a time. Unity itself can't be had here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// The engine's loop. A frame lasts 1/60 of a second: Start once for each behaviour on an active
	/// object that hasn't started, then Update on each, then the Invoke calls that fall due, then the
	/// tweens. A level asked for by Application.LoadLevel replaces the scene at the frame's end.
	/// </summary>
	public static class Engine {

		public const float frameTime = 1f / 60;
		public static List<GameObject> objects = new List<GameObject>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string scene;
		public static bool quit;
		internal static string level;
		internal static List<(MonoBehaviour behaviour, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();

		/// <summary>Destroys every object of the scene, with its Invokes and tweens, and builds the named one.</summary>
		public static void Load (string name) {
			foreach(var b in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.started).ToList())
			{
				b.Call("OnDestroy");
			}
			objects.Clear();
			invokes.Clear();
			LeanTween.tweens.Clear();
			scene = name;
			scenes[name]();
		}

		public static void Frame () {
			Time.unscaledTime += frameTime;
			Time.time += frameTime * Time.timeScale;
			foreach(var b in Running().Where(b => !b.started).ToList())
			{
				b.started = true;
				b.Call("Start");
			}
			foreach(var b in Running().ToList())
			{
				b.Call("Update");
			}
			foreach(var due in invokes.Where(i => i.at <= Time.time).ToList())
			{
				invokes.Remove(due);
				due.behaviour.Call(due.method);
			}
			LeanTween.Update(frameTime * Time.timeScale);
			Input.keys.Clear();
			Input.touches.Clear();
			if(level != null)
			{
				Load(level);
				level = null;
			}
		}

		static IEnumerable<MonoBehaviour> Running () {
			return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled);
		}
	}

	public class GameObject {

		public string name;
		public string tag = "Untagged";
		public Transform transform;
		public List<Component> components = new List<Component>();
		bool active = true;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public void SetActive (bool value) { active = value; }

		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T> () where T : class {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>Calls the named method, private ones too, on each behaviour of the object.</summary>
		public void SendMessage (string methodName) {
			foreach(var b in components.OfType<MonoBehaviour>().ToList())
			{
				b.Call(methodName);
			}
		}

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeSelf);
		}
	}

	public class Component {
		public GameObject gameObject;
		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {

		internal bool started;

		public static void print (object message) { Console.WriteLine(message); }

		public void Invoke (string methodName, float time) {
			Engine.invokes.Add((this, methodName, Time.time + time));
		}

		/// <summary>An exception from the method is printed, and the frame goes on.</summary>
		internal void Call (string method) {
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				m?.Invoke(this, null);
			}
			catch(TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}
	}

	/// <summary>Objects have no parents here, so the local position is the position.</summary>
	public class Transform : Component {

		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		public void RotateAround (Vector3 point, Vector3 axis, float angle) {
			var q = Quaternion.AngleAxis(angle, axis);
			localPosition = point + q * (localPosition - point);
			rotation = q * rotation;
		}

		public void Rotate (Vector3 axis, float angle) {
			rotation = rotation * Quaternion.AngleAxis(angle, axis);
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {

		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static readonly Vector3 zero = new Vector3(0, 0, 0);
		public static readonly Vector3 up = new Vector3(0, 1, 0);
		public static readonly Vector3 forward = new Vector3(0, 0, 1);

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Cross (Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public override string ToString () {
			return FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
		}
	}

	/// <summary>Turns the engine's way: 90 degrees about up takes forward to right.</summary>
	public struct Quaternion {

		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			double half = angle * Math.PI / 360;
			float s = (float)Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			var u = new Vector3(q.x, q.y, q.z);
			var t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public class Camera : Behaviour {
		public float aspect;
		public static Camera main {
			get { return Engine.objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(); }
		}
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch {
		public TouchPhase phase;
	}

	/// <summary>What the start sets for the current frame; cleared when the frame ends.</summary>
	public static class Input {
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static List<Touch> touches = new List<Touch>();

		public static bool GetKeyDown (KeyCode key) { return keys.Contains(key); }
		public static bool GetKey (KeyCode key) { return keys.Contains(key); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch (int index) { return touches[index]; }
	}

	public static class Time {
		public static float timeScale = 1;
		internal static float time, unscaledTime;
	}

	public static class Application {
		public static void LoadLevel (string name) { Engine.level = name; }
		public static void Quit () { Engine.quit = true; }
	}

	/// <summary>Kept in a text file, a key and its value a line, so that a second run remembers. The
	/// setting PLAYER_PREFS names the file; it lies beside the build by default.</summary>
	public static class PlayerPrefs {

		static string path {
			get { return Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, string> Read () {
			return File.Exists(path) ? File.ReadLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		}

		public static string GetString (string key, string defaultValue) {
			return Read().TryGetValue(key, out var value) ? value : defaultValue;
		}

		public static void SetString (string key, string value) {
			var prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public class Sprite {
		public string name;
	}

	public class SpriteRenderer : Behaviour {
		public Sprite sprite;
	}

	/// <summary>Finds files under Resources beside the build, whatever their extension.</summary>
	public static class Resources {

		public static T Load<T> (string path) where T : Sprite, new() {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if(!Directory.Exists(dir) || Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Length == 0)
			{
				return null;
			}
			return new T { name = path };
		}

		public static void UnloadUnusedAssets () { }
	}

	public static class Mathf {
		public static float Abs (float f) { return Math.Abs(f); }
	}
}
