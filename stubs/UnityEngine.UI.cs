// A plain stand-in for the parts of Unity's UnityEngine.UI that the game's scripts and the example call; it is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI {

	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class Text : Behaviour {
		public string text = "";
	}

	public class Button : Behaviour {
		public readonly ButtonClickedEvent onClick = new ButtonClickedEvent ();
		public bool interactable = true;

		public Image image => GetComponent<Image> ();

		public class ButtonClickedEvent {
			readonly List<Action> listeners = new List<Action> ();

			public void AddListener (Action call) => listeners.Add (call);

			public void RemoveAllListeners () => listeners.Clear ();

			public void Invoke () => listeners.ToList ().ForEach (call => call ());
		}
	}
}
