/*
 * Keeps one level-music player alive across scene loads. The first instance survives and later
 * copies destroy themselves. After each load the music plays on any scene but MainScreen when
 * IsMusicOn is 1, and stops on MainScreen.
 */
using UnityEngine;

public class LevelMusicController : MonoBehaviour {

	public static LevelMusicController instance;

	AudioSource bgMusic;
	float time;

	void Awake ()
	{
		MakeSingletone ();
	}

	void Start ()
	{
		// Keeps the screen from sleeping during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		bgMusic = GetComponent<AudioSource> ();
	}

	void Update ()
	{
	}

	void MakeSingletone ()
	{
		if (instance != null) {
			Destroy (gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	public void OnLevelWasLoaded ()
	{
		Debug.Log ("OnLevelWasLoaded");

		if (Application.loadedLevelName != "MainScreen") {
			if (PlayerPrefs.GetInt ("IsMusicOn") == 1) {
				Debug.Log ("Level Music On");

				if (bgMusic == null) {
					bgMusic = GetComponent<AudioSource> ();
				}
				if (bgMusic.isActiveAndEnabled && !bgMusic.isPlaying) {
					bgMusic.Play ();
				}
			}
		} else {
			Debug.Log ("Level Music Off");

			if (bgMusic == null) {
				bgMusic = GetComponent<AudioSource> ();
			}
			if (bgMusic.isActiveAndEnabled && bgMusic.isPlaying) {
				// Restores the position saved by GameIsLoadedTurnOffMusic, which is 0 until that
				// has run.
				bgMusic.time = time;
				bgMusic.Stop ();
			}
		}



	}

	public void GameIsLoadedTurnOffMusic ()
	{
		if (bgMusic.isPlaying) {
			time = bgMusic.time;
			bgMusic.Stop ();
		}
	}

	public void PlayBgMusic ()
	{
		Debug.Log ("Level Music Turn ON");
		if (!bgMusic.isPlaying)
			bgMusic.Play ();

	}

	public void StopBgMusic ()
	{
		Debug.Log ("Level Music Turn Off");
		if (bgMusic.isPlaying)
			bgMusic.Stop ();
	}
}
