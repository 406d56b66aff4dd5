// Stand-in for the Unity engine: only the members the game calls, and the frame loop that calls
// its scripts as the engine does. Nothing is drawn; the scene lives in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool (Object o)
		{
			return o != null && !o.destroyed;
		}

		// As in Unity, the object goes at the end of the frame.
		public static void Destroy (Object o)
		{
			// Queued objects are later cast to GameObject, so only a GameObject can be destroyed
			// in this stub. Unity also destroys components and assets.
			Engine.doomed.Add (o);
		}

		public static void DestroyImmediate (Object o)
		{
			Engine.Remove ((GameObject) o);
		}

		public static void DontDestroyOnLoad (Object o)
		{
		}

		public static Object Instantiate (Object original)
		{
			// Only a GameObject can be copied here, whereas Unity's Instantiate copies any Object.
			return ((GameObject) original).Clone (null);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform> ();
		}

		public bool activeSelf { get { return active; } }
		internal bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			if (active == value) {
				return;
			}
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) {
				Broadcast (value ? "OnEnable" : "OnDisable");
			}
		}

		// Sends to this object's scripts and those of its active children.
		internal void Broadcast (string method)
		{
			SendMessage (method);
			foreach (Transform child in transform) {
				if (child.gameObject.active) {
					child.gameObject.Broadcast (method);
				}
			}
		}

		public T AddComponent<T> () where T : Component, new()
		{
			return (T) Add (new T ());
		}

		internal Component Add (Component c)
		{
			c.gameObject = this;
			components.Add (c);
			MonoBehaviour script = c as MonoBehaviour;
			if (script != null) {
				Engine.scripts.Add (script);
				script.Message ("Awake");
				if (activeInHierarchy) {
					script.Message ("OnEnable");
				}
			}
			return c;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			IEnumerable<T> found = components.OfType<T> ();
			foreach (Transform child in transform) {
				if (includeInactive || child.gameObject.activeInHierarchy) {
					found = found.Concat (child.gameObject.GetComponentsInChildren<T> (includeInactive));
				}
			}
			return found.ToArray ();
		}

		/// <summary>
		/// A method that no script has is skipped silently, and every argument is passed on. Unity
		/// takes at most one value and by default logs an error when no script receives the
		/// message.
		/// </summary>
		public void SendMessage (string method, params object[] args)
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour> ().ToList ()) {
				script.Message (method, args);
			}
		}

		internal GameObject Clone (Transform parent)
		{
			GameObject copy = new GameObject (name + (parent == null ? "(Clone)" : "")) { tag = tag, active = active };
			copy.transform.SetParent (parent);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component c in components.Skip (1)) {
				copy.Add (c.Copy ());
			}
			foreach (Transform child in transform) {
				child.gameObject.Clone (copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		internal virtual Component Copy ()
		{
			return (Component) MemberwiseClone ();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		internal override Component Copy ()
		{
			MonoBehaviour copy = (MonoBehaviour) base.Copy ();
			copy.started = false;
			return copy;
		}

		internal void Message (string method, params object[] args)
		{
			MethodInfo m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) {
				m.Invoke (this, m.GetParameters ().Length == 0 ? null : args);
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;
		readonly List<Transform> children = new List<Transform> ();
		Transform _parent;

		public Transform parent { get { return _parent; } }

		public Vector3 eulerAngles { set { localRotation = Quaternion.Euler (value); } }

		public void SetParent (Transform p)
		{
			if (_parent != null) {
				_parent.children.Remove (this);
			}
			_parent = p;
			if (p != null) {
				p.children.Add (this);
			}
		}

		/// <summary>
		/// This matches a direct child's name only, whereas Unity's Transform.Find also follows a
		/// path with slashes.
		/// </summary>
		public Transform FindChild (string n)
		{
			return children.FirstOrDefault (c => c.name == n);
		}

		// Over a copy: the game destroys children while it walks them.
		public IEnumerator GetEnumerator ()
		{
			return children.ToList ().GetEnumerator ();
		}
	}

	// The engine's part: what Unity does around the scripts each frame.
	public static class Engine
	{
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour> ();
		internal static readonly List<Object> doomed = new List<Object> ();

		// One frame: Start where due, then input and physics, Update, OnGUI, and the objects
		// destroyed during the frame go.
		public static void Frame (float deltaTime, Action input)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour s in scripts.Where (s => !s.started && s.gameObject.activeInHierarchy).ToList ()) {
				s.started = true;
				s.Message ("Start");
			}
			input?.Invoke ();
			List<MonoBehaviour> now = scripts.Where (s => s.gameObject.activeInHierarchy).ToList ();
			now.ForEach (s => s.Message ("Update"));
			now.ForEach (s => s.Message ("OnGUI"));
			foreach (Object o in doomed.ToList ()) {
				Remove ((GameObject) o);
			}
			doomed.Clear ();
			Input.keys.Clear ();
		}

		// A new scene: every object of the old one goes, as when the app is started again.
		public static void Clear ()
		{
			foreach (MonoBehaviour s in scripts.ToList ()) {
				if (s) {
					Remove (s.gameObject);
				}
			}
		}

		internal static void Remove (GameObject go)
		{
			if (go.destroyed) {
				return;
			}
			if (go.activeInHierarchy) {
				go.Broadcast ("OnDisable");
			}
			go.transform.SetParent (null);
			Forget (go);
		}

		static void Forget (GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) {
				c.destroyed = true;
				scripts.Remove (c as MonoBehaviour);
			}
			foreach (Transform child in go.transform) {
				Forget (child.gameObject);
			}
		}

		// An asset leaves the scene: its scripts run only in the copies made of it.
		internal static void Keep (GameObject go)
		{
			scripts.RemoveAll (go.GetComponentsInChildren<MonoBehaviour> (true).Contains);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3 (a.x * f, a.y * f, a.z * f); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }

		// Unity's order: about z, then x, then y; angles in degrees.
		internal static Quaternion Euler (Vector3 e)
		{
			double r = Math.PI / 360;
			double cx = Math.Cos (e.x * r), sx = Math.Sin (e.x * r), cy = Math.Cos (e.y * r), sy = Math.Sin (e.y * r), cz = Math.Cos (e.z * r), sz = Math.Sin (e.z * r);
			return new Quaternion {
				x = (float) (sx * cy * cz + cx * sy * sz),
				y = (float) (cx * sy * cz - sx * cy * sz),
				z = (float) (cx * cy * sz - sx * sy * cz),
				w = (float) (cx * cy * cz + sx * sy * sz)
			};
		}
	}

	public struct Rect
	{
		/// <summary>
		/// The arguments are dropped here, whereas Unity's Rect keeps its position and size.
		/// </summary>
		public Rect (float x, float y, float width, float height)
		{
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		// Keys pressed this frame, set by whoever plays.
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();

		public static bool GetKeyDown (KeyCode key)
		{
			return keys.Contains (key);
		}
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static bool quit;
		public static string persistentDataPath = Path.Combine (Path.GetTempPath (), "TreeClimber");

		public static void Quit ()
		{
			// Only a flag is set, which the example's loop checks. Unity's Quit closes the player
			// and is ignored in the editor.
			quit = true;
			Debug.Log ("Application.Quit");
		}

		public static void OpenURL (string url)
		{
			Debug.Log ("OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	// Kept in a file under persistentDataPath, so values last to the next start.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file;

		static Dictionary<string, string> Values ()
		{
			string path = Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt");
			if (path != file) {
				file = path;
				values = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('\t')).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
			}
			return values;
		}

		public static int GetInt (string key, int defaultValue)
		{
			string v;
			return Values ().TryGetValue (key, out v) ? int.Parse (v) : defaultValue;
		}

		public static string GetString (string key, string defaultValue)
		{
			string v;
			return Values ().TryGetValue (key, out v) ? v : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			SetString (key, value.ToString ());
		}

		public static void SetString (string key, string value)
		{
			// Every set rewrites the whole file at once, whereas Unity keeps changes in memory
			// until PlayerPrefs.Save or a normal quit.
			Values () [key] = value;
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllLines (file, values.Select (p => p.Key + "\t" + p.Value));
		}
	}

	// Answers from the assets that the scene registered.
	public static class Resources
	{
		static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>> ();

		public static void Add (string path, Object asset)
		{
			asset.name = asset.name ?? path;
			if (asset is GameObject) {
				Engine.Keep ((GameObject) asset);
			}
			assets.RemoveAll (a => a.Key == path);
			assets.Add (new KeyValuePair<string, Object> (path, asset));
		}

		public static Object Load (string path)
		{
			return Load<Object> (path);
		}

		public static T Load<T> (string path) where T : Object
		{
			return assets.Where (a => a.Key == path).Select (a => a.Value).OfType<T> ().FirstOrDefault ();
		}

		public static T[] LoadAll<T> (string folder) where T : Object
		{
			return assets.Where (a => a.Key.StartsWith (folder.TrimEnd ('/') + "/")).Select (a => a.Value).OfType<T> ().ToArray ();
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}

		public static float Range (float a, float b)
		{
			// NextDouble is below 1, so b is never returned, whereas Unity's float Range can
			// return its maximum.
			return a + (float) random.NextDouble () * (b - a);
		}
	}

	public class Sprite : Object
	{
	}

	public class Collider2D : Component
	{
	}

	public class Animator : Component
	{
		public float speed = 1;
	}

	public class AudioSource : Component
	{
		public bool mute;
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
		public void Pause () { isPlaying = false; }
		public void UnPause () { isPlaying = true; }
	}

	public class GUIStyle
	{
	}

	public static class GUI
	{
		// What was drawn last, for whoever looks at the screen.
		public static string drawn;

		public static void Label (Rect position, string text, GUIStyle style)
		{
			drawn = text;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public class Texture2D : Object
	{
		readonly int width, height;

		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// A real PNG of the texture: white, as nothing paints on it here.
		public byte[] EncodeToPNG ()
		{
			byte[] pixels = Enumerable.Repeat ((byte) 255, width * height * 4).ToArray ();
			MemoryStream png = new MemoryStream ();
			new StbImageWriteSharp.ImageWriter ().WritePng (pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray ();
		}
	}
}
