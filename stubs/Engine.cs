// A plain stand-in for Unity's player loop and scene loading; it is not Unity. The example and the tests drive it:
// they register the scene builders, load the first scene, run frames and send keys, clicks, mouse and collisions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AdNetwork;

namespace UnityEngine {

	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo> ();
		static bool building;
		internal static int frame;
		internal static string pendingScene;

		// Set by Application.Quit.
		public static bool quit;

		/// <summary>
		/// The live objects in the order they were made.
		/// </summary>
		public static IEnumerable<GameObject> liveObjects => objects.Where (o => !o.destroyed);

		/// <summary>
		/// Starts anew: what the last run made is destroyed, so that the scripts' singletons compare equal to null.
		/// </summary>
		public static void Reset ()
		{
			objects.ForEach (o => o.MarkDestroyed ());
			objects.Clear ();
			coroutines.Clear ();
			scenes.Clear ();
			frame = 0;
			pendingScene = null;
			quit = false;
			Time.timeScale = 1f;
			Application.loadedLevelName = "";
			PlayerPrefs.loadedFrom = null;
			Input.pressed.Clear ();
			GUIUtility.systemCopyBuffer = "";
			AndroidJavaObject.statics.Clear ();
			Banner.showing = null;
		}

		public static void Register (string scene, Action build) => scenes [scene] = build;

		/// <summary>
		/// Loads the first scene: no OnLevelWasLoaded follows it.
		/// </summary>
		public static void Load (string scene)
		{
			Build (scene);
			StartScripts ();
		}

		public static void Frame ()
		{
			frame++;
			Input.down = Input.pressed;
			Input.pressed = new HashSet<KeyCode> ();
			StartScripts ();
			if (Time.timeScale > 0) {
				SendAll ("FixedUpdate");
			}
			SendAll ("Update");
			coroutines.ToList ().ForEach (c => c.Step ());
			coroutines.RemoveAll (c => c.done);
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				objects.Where (o => !Root (o).kept).ToList ().ForEach (o => o.MarkDestroyed ());
				objects.RemoveAll (o => o.destroyed);
				Build (scene);
				SendAll ("OnLevelWasLoaded", false);
				StartScripts ();
			}
		}

		public static void PressKey (KeyCode key) => Input.pressed.Add (key);

		public static void MouseDown (GameObject target) => SendTo (target, "OnMouseDown");

		public static void MouseUp (GameObject target) => SendTo (target, "OnMouseUp");

		public static void Collide (GameObject a, GameObject b)
		{
			SendTo (a, "OnCollisionEnter2D", new Collision2D (b));
			SendTo (b, "OnCollisionEnter2D", new Collision2D (a));
		}

		static void Build (string scene)
		{
			building = true;
			scenes [scene] ();
			building = false;
			Application.loadedLevelName = scene;
			Wake ();
		}

		// Start comes before a script's first Update, and before any input reaches a loaded scene.
		static void StartScripts ()
		{
			foreach (MonoBehaviour script in Scripts ()) {
				if (script.awoken && !script.started && script.isActiveAndEnabled) {
					script.started = true;
					Send (script, "Start");
				}
			}
		}

		internal static void Wake ()
		{
			if (building) {
				return;
			}
			foreach (MonoBehaviour script in Scripts ()) {
				if (!script.awoken && script.isActiveAndEnabled) {
					script.awoken = true;
					Send (script, "Awake");
				}
			}
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine (owner, routine);
			coroutines.Add (coroutine);
			coroutine.Step ();
			return coroutine;
		}

		static GameObject Root (GameObject o) => o.transform.parent == null ? o : Root (o.transform.parent.gameObject);

		static List<MonoBehaviour> Scripts () => objects.SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ();

		static void SendAll (string message, bool startedOnly = true)
		{
			foreach (MonoBehaviour script in Scripts ()) {
				if ((script.started || !startedOnly) && script.isActiveAndEnabled) {
					Send (script, message);
				}
			}
		}

		static void SendTo (GameObject target, string message, params object[] args)
		{
			foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour> ().ToList ()) {
				if (script.isActiveAndEnabled) {
					Send (script, message, args);
				}
			}
		}

		// Messages are found by name, private or public.
		static void Send (MonoBehaviour script, string message, params object[] args)
		{
			(Type, string) key = (script.GetType (), message);
			if (!messages.TryGetValue (key, out MethodInfo method)) {
				messages [key] = method = key.Item1.GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			method?.Invoke (script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : args, null);
		}
	}
}
