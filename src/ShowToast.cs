using UnityEngine;

/// <summary>
/// Puts a message on the clipboard, where sharing failed.
/// </summary>
public class ShowToast : MonoBehaviour {

	public static ShowToast instance;

	void Awake ()
	{
		instance = this;
	}

	public void ToAndroidClipBoard (string message)
	{
		GUIUtility.systemCopyBuffer = message;
		Debug.Log ("Copied to clipboard: " + message);
	}
}
