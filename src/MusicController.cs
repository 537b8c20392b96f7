/*
 * Main-screen counterpart, a single persistent player. It starts music on first launch and stops
 * it when any other scene loads. It resumes the music on MainScreen when IsMusicOn is 1. It shows
 * the banner on MainScreen and hides it elsewhere except Level6.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
	public static MusicController instance;

	AudioSource bgMusic;
	float time;

	void Awake ()
	{
		MakeSingletone ();
	}

	void Start ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		bgMusic = GetComponent<AudioSource> ();
		// A missing IsMusicOn key counts as on and is saved as 1.
		if (PlayerPrefs.HasKey ("IsMusicOn")) {
			if (PlayerPrefs.GetInt ("IsMusicOn") == 1) {
				instance.PlayBgMusic ();
			}
		} else {
			PlayerPrefs.SetInt ("IsMusicOn",1);
			instance.PlayBgMusic ();
		}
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
		if (Application.loadedLevelName != "MainScreen") {
			if (Application.loadedLevelName != "Level6") {
				// On Level6 the banner is left as it was.
				BannerAdScript.instance.HideBanner ();
			}
			bgMusic.time = time;
			bgMusic.Stop ();
		} else {
			BannerAdScript.instance.ShowBanner ();
			if (PlayerPrefs.GetInt ("IsMusicOn") == 1) {
				if (bgMusic == null) {
					bgMusic = GetComponent<AudioSource> ();
				}
				if (bgMusic.isActiveAndEnabled && !bgMusic.isPlaying) {
					bgMusic.Play ();
				}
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
		Debug.Log ("PlayMusic");
		if (!bgMusic.isPlaying)
			bgMusic.Play ();

	}

	public void StopBgMusic ()
	{
		if (bgMusic.isPlaying)
			bgMusic.Stop ();
	}
}
