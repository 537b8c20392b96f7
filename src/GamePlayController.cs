/*
 * Runs one level in several steps. Start hides the play objects and waits for a tap. PlayGame
 * shows as many components and enemy birds as the saved Ball count. Update waits until diedBirds,
 * raised once per bird by BirdCollisionScript, equals Ball. On that clear it saves the unlocked
 * level and a 1-to-3 star score in PlayerPrefs, then LevelCleared shows the result panel, plays
 * the stars and freezes time. GoToNextLevel turns the next level number into a scene and a ball
 * count.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GamePlayController : MonoBehaviour {

	/// <summary>
	/// Assigned in Start only when empty. Unity's null check treats a destroyed controller from an
	/// earlier scene as null, so each loaded level takes it over.
	/// </summary>
	public static GamePlayController instance;
	/// <summary>
	/// Start hides them all. PlayGame then shows the first Ball of them, and always the last one.
	/// </summary>
	[SerializeField]
	private
	GameObject[] gameComponent;
	[SerializeField]
	private
	GameObject[] enmyBirds;
	[SerializeField]
	private
	Button tapToStart;
	[SerializeField]
	GameObject pausePanel;
	/// <summary>
	/// Update clears the level when this equals the saved Ball value.
	/// </summary>
	public int diedBirds;
	[SerializeField]
	private
	Button btnNextOrRestart;
	[SerializeField] Animator Rate1Anim;
	[SerializeField] Animator Rate2Anim;
	[SerializeField] Animator Rate3Anim;
	/// <summary>
	/// Start shows entries 0 through Ball, so this needs at least Ball + 1 items.
	/// </summary>
	public Image[] BallImages;
	public bool isLevelCleared;
	public bool isStartGame;
	[SerializeField] GameObject TapToStartPanel;

	GameObject BgOfPausePanel;
	/// <summary>
	/// Stars for this clear, 1 to 3, set in Update and read by LevelCleared. It stays 0 before a
	/// clear.
	/// </summary>
	int star;
	/// <summary>
	/// While true, PlayGame ignores taps. On scenes Level7 to Level17 it stays true for about a
	/// second after Start.
	/// </summary>
	bool isHintLevel;
	/// <summary>
	/// When set, PlayGame shows every enemy bird, not only the first Ball of them.
	/// </summary>
	public bool isAbove12Levels;

	void Awake ()
	{
		Debug.Log ("GamePlayController");
	}

	void Start ()
	{
		isHintLevel = true;
		isStartGame = false;
		isLevelCleared = false;
		diedBirds = 0;
		star = 0;

		if (instance == null) {
			instance = this;
		}

		for (int i = 0; i < gameComponent.Length; i++) {
			gameComponent [i].SetActive (false);
		}
		// The loop bound is Ball + 1, so with Ball 3, images 0 to 3 are shown.
		for (int i = 0; i < PlayerPrefs.GetInt ("Ball") + 1; i++) {
			BallImages [i].gameObject.SetActive (true);
		}

		tapToStart.gameObject.SetActive (true);

		Debug.Log ("Level is  : " + PlayerPrefs.GetInt ("Level"));

		// These scenes start PlayEnmyBirdAnimation with time running. It freezes time after a
		// second and only then lets PlayGame through.
		if (Application.loadedLevelName == "Level8" ||
		   Application.loadedLevelName == "Level7" ||
		   Application.loadedLevelName == "Level9" ||
		   Application.loadedLevelName == "Level10" ||
		   Application.loadedLevelName == "Level11" ||
		   Application.loadedLevelName == "Level12" ||
		   Application.loadedLevelName == "Level13" ||
		   Application.loadedLevelName == "Level14" ||
		   Application.loadedLevelName == "Level15" ||
		   Application.loadedLevelName == "Level16" ||
		   Application.loadedLevelName == "Level17") {
			isHintLevel = true;
			Time.timeScale = 1f;
			StartCoroutine (PlayEnmyBirdAnimation ());
		} else {
			isHintLevel = false;
		}
	}

	void Update ()
	{


		// isLevelCleared makes this fire only once. isStartGame keeps it off until PlayGame has
		// run.
		if (isStartGame && diedBirds == PlayerPrefs.GetInt ("Ball") && !isLevelCleared) {
			isLevelCleared = true;

			// Raises the unlock marker to this level and never lowers it.
			if (PlayerPrefs.GetInt ("OpenLevel") < PlayerPrefs.GetInt ("Level")) {
				PlayerPrefs.SetInt ("OpenLevel", PlayerPrefs.GetInt ("Level"));
			}

			// The score is stored under the level number as text, so Level 7 uses key "7". If a
			// score is already saved, a new 2 or 1 is written only when it is higher; with no
			// saved score it is written outright.
			if (PlayerPrefs.HasKey ("" + PlayerPrefs.GetInt ("Level"))) {
				// At most Ball throws give 3 stars, exactly Ball + 1 throws give 2, and more give
				// 1. With Ball 3, four throws give 2 stars.
				if (ProjectileDragging.instance.countThrow <= PlayerPrefs.GetInt ("Ball")) {
					PlayerPrefs.SetInt ("" + PlayerPrefs.GetInt ("Level"), 3);
					star = 3;
				} else if (ProjectileDragging.instance.countThrow > PlayerPrefs.GetInt ("Ball") &&
					ProjectileDragging.instance.countThrow <= PlayerPrefs.GetInt ("Ball") + 1) {
					star = 2;
					if (PlayerPrefs.GetInt ("" + PlayerPrefs.GetInt ("Level")) < 2)
						PlayerPrefs.SetInt ("" + PlayerPrefs.GetInt ("Level"), 2);
				} else {
					star = 1;
					if (PlayerPrefs.GetInt ("" + PlayerPrefs.GetInt ("Level")) < 1)
						PlayerPrefs.SetInt ("" + PlayerPrefs.GetInt ("Level"), 1);
				}
			} else {
				if (ProjectileDragging.instance.countThrow <= PlayerPrefs.GetInt ("Ball")) {
					star = 3;
					PlayerPrefs.SetInt ("" + PlayerPrefs.GetInt ("Level"), 3);
				} else if (ProjectileDragging.instance.countThrow > PlayerPrefs.GetInt ("Ball") &&
					ProjectileDragging.instance.countThrow <= PlayerPrefs.GetInt ("Ball") + 1) {
					PlayerPrefs.SetInt ("" + PlayerPrefs.GetInt ("Level"), 2);
					star = 2;
				} else {
					PlayerPrefs.SetInt ("" + PlayerPrefs.GetInt ("Level"), 1);
					star = 1;
				}
			}

			StartCoroutine (LevelCleared ());
		}
	}

	public void GoToNextLevel ()
	{
		// Each scene holds five levels. Level n loads scene Level{k} with k = ceil(n/5), and ball
		// = n - 5k + 5 runs from 1 to 5 inside each block. For n = 7, k = 2 and ball = 7 - 10 + 5
		// = 2, so Level2 loads. Above 85 no branch matches and nothing loads.
		int level = PlayerPrefs.GetInt ("Level") + 1;
		if (level <= 5) // 1 to 5
		{
			int ball = (level - (5 * 1)) + 5;
			Debug.Log ("Ball is : " + ball);
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level1");
		} else if (level > 5 && level <= 10) // 6 to 10
		{
			int ball = (level - (5 * 2)) + 5;
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level2");
		} else if (level > 10 && level <= 15) // 11 to 15
		{
			int ball = (level - (5 * 3)) + 5;
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level3");
		} else if (level > 15 && level <= 20) // 16 to 20
		{
			int ball = (level - (5 * 4)) + 5;
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level4");
		} else if (level > 20 && level <= 25) // 21 to 25
		{
			int ball = (level - (5 * 5)) + 5;
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level5");
		} else if (level > 25 && level <= 30) // 26 to 30
		{
			int ball = (level - (5 * 6)) + 5;
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level6");
		} else if (level > 30 && level <= 35) { //31 to 35
			int ball = (level - (5 * 7)) + 5;
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level7");
		} else if (level > 35 && level <= 40) { //36 to 40
			int ball = (level - (5 * 8)) + 5;
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level8");
		} else if (level > 40 && level <= 45) { //41 to 45
			int ball = (level - (5 * 9)) + 5;
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level9");
		} else if (level > 45 && level <= 50) { //46 to 50
			int ball = (level - (5 * 10)) + 5;
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level10");
		} else if (level > 50 && level <= 55) { // 51 to 55
			int ball = (level - (5 * 11)) + 5;
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level11");
		} else if (level > 55 && level <= 60) { // 56 to 60
			int ball = (level - (5 * 12)) + 5;
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level12");
		} else if (level > 60 && level <= 65) { // 61 to 65
			int ball = (level - (5 * 13)) + 5;
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level13");
		} else if (level > 65 && level <= 70) { // 66 to 70
			int ball = (level - (5 * 14)) + 5;
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level14");
		} else if (level > 70 && level <= 75) { // 71 to 75
			int ball = (level - (5 * 15)) + 5;
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level15");
		} else if (level > 75 && level <= 80) { // 76 to 80
			int ball = (level - (5 * 16)) + 5;
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level16");
		} else if (level > 80 && level <= 85) { //81 to 85
			int ball = (level - (5 * 17)) + 5;
			PlayerPrefs.SetInt ("Level", level);
			PlayerPrefs.SetInt ("Ball", ball);
			Application.LoadLevel ("Level17");
		}
	}

	/// <summary>
	/// LevelCleared wires this to the Next button. It hides the result panel and flags the ad
	/// script that the level is done, then asks it to show the ad.
	/// </summary>
	public void DisplayInterstitialAd ()
	{
		pausePanel.SetActive (false);

		NextLevelInterstitialAdScript.instance.isLevelCompleted = true;

		NextLevelInterstitialAdScript.instance.ShowInterstitial ();
	}

	/// <summary>
	/// Time keeps running while the panel and stars animate. It is frozen only at the end.
	/// </summary>
	IEnumerator LevelCleared ()
	{
		ScoreScript.instance.isGameRunning = false;
		Debug.Log ("Level Cleared");

		BgOfPausePanel = ScoreScript.instance.GetDailogBg ();
		BgOfPausePanel.SetActive (true);
		BgOfPausePanel.GetComponent<Animator> ().Play ("ExitPanelBGAnimation");

		btnNextOrRestart.GetComponentInChildren<Text> ().text = "Next";
		// Drops listeners added earlier by script so Next only opens the ad. Listeners set in the
		// Inspector are not removed by this call.
		btnNextOrRestart.onClick.RemoveAllListeners ();
		btnNextOrRestart.onClick.AddListener (() => {
			DisplayInterstitialAd ();
		});

		// 85 is the last level GoToNextLevel can reach, so Next is disabled there.
		if (PlayerPrefs.GetInt ("Level") == 85) {
			btnNextOrRestart.interactable = false;
			GameObject.Find ("PanelText").GetComponent<Text> ().text = "All Level Clear";
		} else {
			GameObject.Find ("PanelText").GetComponent<Text> ().text = "Level Cleared";
		}
		pausePanel.GetComponent<Animator> ().Play ("SlideIn");

		yield return StartCoroutine (CoroutineUtil.WaitForRealSecond (1.0f));

		// Stars appear one after another with short waits, and each branch ends with a one-second
		// wait before time stops.
		if (star == 3) {
			Rate1Anim.Play ("StartOne");
			yield return StartCoroutine (CoroutineUtil.WaitForRealSecond (0.5f));
			Rate2Anim.Play ("StarTwo");
			yield return StartCoroutine (CoroutineUtil.WaitForRealSecond (0.5f));
			Rate3Anim.Play ("StarThree");
			yield return StartCoroutine (CoroutineUtil.WaitForRealSecond (1.0f));
		} else if (star == 2) {
			Rate1Anim.Play ("StartOne");
			yield return StartCoroutine (CoroutineUtil.WaitForRealSecond (0.1f));
			Rate2Anim.Play ("StarTwo");
			yield return StartCoroutine (CoroutineUtil.WaitForRealSecond (1.0f));
		} else {
			Rate1Anim.Play ("StartOne");
			yield return StartCoroutine (CoroutineUtil.WaitForRealSecond (1.0f));
		}

		// Freezes the scene behind the panel. PlayGame sets the scale back to 1, but GoToNextLevel
		// does not.
		Time.timeScale = 0f;
	}

	/// <summary>
	/// Tap-to-start handler. Taps do nothing while isHintLevel is true.
	/// </summary>
	public void PlayGame ()
	{
			if (!isHintLevel) {
				ProjectileDragging.instance.SetUpLine ();
				for (int i = 0; i < gameComponent.Length; i++) {
					if (i < PlayerPrefs.GetInt ("Ball")) {
						gameComponent [i].SetActive (true);
					}
					// The last component is shown even when Ball is smaller than the array.
					if (i == gameComponent.Length - 1) {
						gameComponent [i].SetActive (true);
					}
				}

				for (int i = 0; i < enmyBirds.Length; i++) {
					if (isAbove12Levels) {
						enmyBirds [i].SetActive (true);
					} else {
						if (i < PlayerPrefs.GetInt ("Ball")) {
							enmyBirds [i].SetActive (true);
						}
					}
				}
				tapToStart.gameObject.SetActive (false);
				TapToStartPanel.SetActive (false);
				// From here on, Update checks for the clear.
				isStartGame = true;
				Time.timeScale = 1f;
			}
	}

	/// <summary>
	/// After one second it stops time and clears isHintLevel, so the next tap starts play. Yielding
	/// the enumerator runs it as a nested coroutine.
	/// </summary>
	IEnumerator PlayEnmyBirdAnimation ()
	{
		yield return CoroutineUtil.WaitForRealSecond (1f);

		Time.timeScale = 0f;

		isHintLevel = false;


	}
}
