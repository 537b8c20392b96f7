using UnityEngine;

/// <summary>
/// Holds the level's running state and the dialog background behind the result panel, and takes the player home.
/// </summary>
public class ScoreScript : MonoBehaviour {

	public static ScoreScript instance;
	public bool isGameRunning;
	[SerializeField]
	private
	GameObject dailogBg;

	void Awake ()
	{
		instance = this;
		isGameRunning = true;
	}

	public GameObject GetDailogBg ()
	{
		return dailogBg;
	}

	public void Home ()
	{
		Application.LoadLevel ("MainScreen");
	}
}
