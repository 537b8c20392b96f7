/*
 * Starts the game through Scenes.Start, then hands each line of standard input to Run until input
 * ends or Application.Quit sets Engine.quit. Run picks an action by the line's first word and
 * drives Engine directly, so frames pass only where a command runs them. Names are looked up with
 * GameObject.Find, which sees only objects active in the hierarchy, and a missing name prints a
 * message instead of acting.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using AdNetwork;

/// <summary>
/// The start: Unity's part of starting the game and taking the player's input. The first argument names the save
/// folder (default: save); a second argument no-android leaves Android's part out. Then one command a line from
/// standard input, until its end or until the game quits.
/// </summary>
public static class Program {

	public static void Main (string[] args)
	{
		Scenes.Start (args.Length > 0 ? args [0] : "save", !args.Contains ("no-android"));
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			Run (line);
		}
	}

	/// <summary>
	/// Runs one typed command.
	/// </summary>
	public static void Run (string line)
	{
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		string command = words [0];
		// The value is the least number of words a command needs, counting the command itself, and
		// zero marks an unknown word. So "drag Ball 2 3" has four words and runs, while "drag
		// Ball" is reported as an unknown command; extra words are ignored.
		int needed = command switch { "click" or "key" or "wait" => 2, "drag" => 4, "hit" => 3, "look" or "prefs" => 1, _ => 0 };
		if (needed == 0 || words.Length < needed) {
			Console.WriteLine ("unknown command: " + line);
		} else if (command == "click") {
			Button button = Active (words [1])?.GetComponent<Button> ();
			if (button == null || !button.interactable) {
				Console.WriteLine ("no button " + words [1]);
			} else {
				button.onClick.Invoke ();
				// One frame follows the click so that any scene load a listener asks for, which
				// Engine performs at the end of Frame, is done before the next command.
				Engine.Frame ();
			}
		} else if (command == "key") {
			if (words [1] == "escape") {
				// This only queues the key: Input.GetKeyDown sees it from the next Frame, so a
				// wait or click must follow for scripts to react.
				Engine.PressKey (KeyCode.Escape);
			} else {
				Console.WriteLine ("unknown key: " + words [1]);
			}
		} else if (command == "wait") {
			// Seconds become frames at 60 a second, rounded: "wait 0.5" runs 30 frames, "wait
			// 0.01" rounds 0.6 up to 1, and zero or a negative time runs none.
			for (int i = (int) Math.Round (Number (words [1]) * 60); i > 0 && !Engine.quit; i--) {
				Engine.Frame ();
			}
		} else if (command == "drag") {
			GameObject target = Active (words [1]);
			if (target != null) {
				Engine.MouseDown (target);
				// ScreenToWorldPoint gives its argument back unchanged, so these are world
				// coordinates; the frame lets ProjectileDragging's Update move the Ball there,
				// clamped to its stretch, before mouse up throws it.
				Input.mousePosition = new Vector3 (Number (words [2]), Number (words [3]), 0);
				Engine.Frame ();
				Engine.MouseUp (target);
			}
		} else if (command == "hit") {
			GameObject a = Active (words [1]), b = Active (words [2]);
			if (a != null && b != null) {
				Engine.Collide (a, b);
			}
		} else if (command == "look") {
			Console.WriteLine ("scene " + Application.loadedLevelName + ", timeScale " + Time.timeScale + ", banner " + (Banner.showing != null ? "shown" : "hidden"));
			// With a name, every live object of that name is printed, inactive or nested ones too;
			// with none, only root objects, each followed by its children indented.
			foreach (GameObject o in Engine.liveObjects.Where (o => words.Length > 1 ? o.name == words [1] : o.transform.parent == null)) {
				Look (o, "");
			}
		} else if (command == "prefs") {
			Console.WriteLine (string.Join (" ", PlayerPrefs.saved.Select (p => p.Key + "=" + p.Value)));
		}
	}

	static float Number (string word) => float.Parse (word, CultureInfo.InvariantCulture);

	static GameObject Active (string name)
	{
		GameObject found = GameObject.Find (name);
		if (found == null) {
			Console.WriteLine ("no active object " + name);
		}
		return found;
	}

	static void Look (GameObject o, string indent)
	{
		string line = indent + o.name + ": " + (o.activeSelf ? "active" : "inactive");
		if (o.transform.position.magnitude > 0) {
			line += ", at " + o.transform.position;
		}
		if (((RectTransform) o.transform).anchoredPosition.magnitude > 0) {
			line += ", anchored at " + ((RectTransform) o.transform).anchoredPosition;
		}
		line += o.GetComponent<Text> () is Text text ? ", text \"" + text.text + "\"" : "";
		line += o.GetComponent<Image> () is Image image ? ", sprite " + image.sprite : "";
		line += o.GetComponent<Animator> () is Animator animator ? ", animator " + (animator.state ?? "idle") : "";
		line += o.GetComponent<AudioSource> () is AudioSource audio ? (audio.isPlaying ? ", playing" : ", not playing") : "";
		line += o.GetComponent<Button> () is Button button ? (button.interactable ? ", interactable" : ", not interactable") : "";
		line += o.GetComponent<LineRenderer> () is LineRenderer band ? ", band " + band.positions [0] + " to " + band.positions [1] : "";
		line += o.GetComponent<Rigidbody2D> () is Rigidbody2D body ? ", velocity " + body.velocity + (body.isKinematic ? ", kinematic" : "") : "";
		Console.WriteLine (line);
		for (int i = 0; i < o.transform.childCount; i++) {
			Look (o.transform.GetChild (i).gameObject, indent + "  ");
		}
	}
}
