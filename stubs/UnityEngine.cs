// A plain stand-in for the parts of Unity's UnityEngine that the game's scripts and the example call.
// It is not Unity: there is no renderer and no physics simulation, and Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object) a == null || a.destroyed;
			bool bNull = (object) b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) => !(a == b);

		public override bool Equals (object other) => ReferenceEquals (this, other);

		public override int GetHashCode () => base.GetHashCode ();

		internal virtual void MarkDestroyed ()
		{
			destroyed = true;
		}

		public static void Destroy (Object obj)
		{
			// The object is marked destroyed at once and compares equal to null right away,
			// whereas Unity delays destruction until after the current Update loop.
			obj.MarkDestroyed ();
		}

		public static void DontDestroyOnLoad (Object obj)
		{
			GameObject gameObject = obj as GameObject ?? ((Component) obj).gameObject;
			gameObject.kept = true;
		}

		public override string ToString () => name;
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";

		// Every object's Transform is a RectTransform here, so UI objects need nothing more.
		public Transform transform { get; }

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<RectTransform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf => active;

		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			active = value;
			if (value) {
				Engine.Wake ();
			}
		}

		/// <summary>
		/// Unity runs Awake inside AddComponent on an active object; this stub only adds the
		/// component, and its Awake waits for Engine.Wake after a scene build or a SetActive(true).
		/// </summary>
		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : class => components.Where (c => !c.destroyed).OfType<T> ().FirstOrDefault ();

		public T GetComponentInChildren<T> () where T : class
		{
			T found = GetComponent<T> ();
			for (int i = 0; found == null && i < transform.childCount; i++) {
				GameObject child = transform.GetChild (i).gameObject;
				if (child.activeInHierarchy) {
					found = child.GetComponentInChildren<T> ();
				}
			}
			return found;
		}

		/// <summary>
		/// Only the name is compared, so a path such as "Parent/Child" finds nothing here, while
		/// Unity's Find follows such a path.
		/// </summary>
		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (o => o.activeInHierarchy && o.name == name);

		internal override void MarkDestroyed ()
		{
			destroyed = true;
			components.ForEach (c => c.MarkDestroyed ());
			for (int i = 0; i < transform.childCount; i++) {
				transform.GetChild (i).gameObject.MarkDestroyed ();
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T> () where T : class => gameObject.GetComponent<T> ();

		public T GetComponentInChildren<T> () where T : class => gameObject.GetComponentInChildren<T> ();
	}

	public class Behaviour : Component {
		public bool isActiveAndEnabled => !destroyed && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) => Engine.StartCoroutine (this, routine);
	}

	public class Transform : Component {
		readonly List<Transform> children = new List<Transform> ();

		/// <summary>
		/// A plain stored value: unlike Unity, a child's position does not follow its parent's when
		/// either is moved or reparented.
		/// </summary>
		public Vector3 position { get; set; }

		public Transform parent { get; private set; }

		public int childCount => children.Count;

		public Transform GetChild (int index) => children [index];

		public void SetParent (Transform newParent)
		{
			parent?.children.Remove (this);
			parent = newParent;
			newParent?.children.Add (this);
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition { get; set; }
	}

	/// <summary>
	/// A running coroutine: a stack of IEnumerators, the top one running, and what it waits for.
	/// </summary>
	public class Coroutine {
		readonly Stack<IEnumerator> routines = new Stack<IEnumerator> ();
		readonly MonoBehaviour owner;
		Coroutine waitingFor;
		int lastFrame = -1;
		internal bool done;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			routines.Push (routine);
		}

		internal void Step ()
		{
			if (done || lastFrame == Engine.frame) {
				return;
			}
			if (!owner.isActiveAndEnabled) {
				done = true;
				return;
			}
			if (waitingFor != null && !waitingFor.done) {
				return;
			}
			lastFrame = Engine.frame;
			while (routines.Count > 0) {
				IEnumerator top = routines.Peek ();
				if (!top.MoveNext ()) {
					routines.Pop ();
				} else if (top.Current is IEnumerator nested) {
					routines.Push (nested);
				} else {
					waitingFor = top.Current as Coroutine;
					return;
				}
			}
			done = true;
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2 (0, 0);

		public float magnitude => (float) Math.Sqrt (x * x + y * y);

		public Vector2 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);

		public static Vector2 operator - (Vector2 a) => new Vector2 (-a.x, -a.y);

		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);

		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);

		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);

		public override string ToString () => FormattableString.Invariant ($"({x:0.##}, {y:0.##})");
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude => (float) Math.Sqrt (x * x + y * y + z * z);

		public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3 (0, 0, 0);

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

		public override string ToString () => FormattableString.Invariant ($"({x:0.##}, {y:0.##}, {z:0.##})");
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) => Math.Max (min, Math.Min (max, value));
	}

	public static class Time {
		public static float timeScale = 1f;

		// Every frame is 1/60 s, whatever timeScale is.
		public static float realtimeSinceStartup => Engine.frame / 60f;

		public static float deltaTime => timeScale / 60f;
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode> (), down = new HashSet<KeyCode> ();

		// Set by the example; screen units are world units here.
		public static Vector3 mousePosition;

		public static bool GetKeyDown (KeyCode key) => down.Contains (key);
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	public static class Application {
		public static string persistentDataPath = ".";

		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel (string name) => Engine.pendingScene = name;

		public static void Quit () => Engine.quit = true;
	}

	/// <summary>
	/// Ints kept in a plain text file in persistentDataPath, a "key value" line each, written at each SetInt.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> prefs;
		internal static string loadedFrom;

		static string FilePath => Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, int> Prefs {
			get {
				if (loadedFrom != FilePath) {
					loadedFrom = FilePath;
					prefs = new Dictionary<string, int> ();
					if (File.Exists (FilePath)) {
						foreach (string[] pair in File.ReadAllLines (FilePath).Select (l => l.Split (' '))) {
							prefs [pair [0]] = int.Parse (pair [1]);
						}
					}
				}
				return prefs;
			}
		}

		// Not Unity's: what the example's prefs command prints.
		public static IReadOnlyDictionary<string, int> saved => Prefs;

		public static bool HasKey (string key) => Prefs.ContainsKey (key);

		public static int GetInt (string key) => Prefs.TryGetValue (key, out int value) ? value : 0;

		public static void SetInt (string key, int value)
		{
			Prefs [key] = value;
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllLines (FilePath, prefs.Select (p => p.Key + " " + p.Value));
		}
	}

	public class Camera : Behaviour {
		/// <summary>
		/// The first active Camera in creation order, whatever its tag, whereas Unity's Camera.main
		/// takes the enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.objects.Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null && c.isActiveAndEnabled);

		public Vector3 ScreenToWorldPoint (Vector3 position) => position;
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public bool isKinematic;
		public float mass = 1f;

		public void AddForce (Vector2 force)
		{
			velocity = velocity + force * (1f / 60f / mass);
		}
	}

	public class Collision2D {
		public GameObject gameObject { get; }

		internal Collision2D (GameObject other)
		{
			gameObject = other;
		}
	}

	public class AudioSource : Behaviour {
		public float time;

		public bool isPlaying { get; private set; }

		public void Play () => isPlaying = true;

		public void Stop () => isPlaying = false;
	}

	public class Animator : Behaviour {
		// Not Unity's: the state last played, for the example's look.
		public string state;

		public void Play (string stateName) => state = stateName;
	}

	public class LineRenderer : Component {
		// Not Unity's: the points set, for the example's look.
		public readonly Vector3[] positions = new Vector3[2];

		public void SetPosition (int index, Vector3 position) => positions [index] = position;
	}

	/// <summary>
	/// A named placeholder for art.
	/// </summary>
	public class Sprite : Object {
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { name = texture.name };
	}

	// Texture2D, Rect, TextureFormat and FilterMode are here only so that GameMenuController.LoadImage,
	// which nothing calls, compiles.
	public class Texture2D : Object {
		public FilterMode filterMode;

		public Texture2D (int width, int height, TextureFormat format, bool mipChain)
		{
		}

		/// <summary>
		/// The body does nothing, whereas Unity decodes PNG or JPG data into the texture.
		/// </summary>
		public void LoadImage (byte[] data)
		{
		}
	}

	public struct Rect {
		public Rect (float x, float y, float width, float height)
		{
		}
	}

	public enum TextureFormat { RGB24 }

	public enum FilterMode { Trilinear }

	public static class GUIUtility {
		public static string systemCopyBuffer = "";
	}
}
