/*
 * Builds each scene in code for Engine to load by name, and starts the game. Start resets Engine,
 * sets the save folder, registers MainScreen and seventeen level builders, optionally puts Android
 * statics and an activity in place, then loads MainScreen. The builders make objects with Make and
 * MakeButton, add the game's scripts and fill their private fields by reflection through Set.
 * Engine wakes scripts only after a builder returns, so every field is set before any Awake runs.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes MainScreen and Level1 … Level17, built in code with the scripts' serialized fields set as a scene sets
/// them, and the start of the game. Art is named placeholders.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Starts the game on MainScreen with its save folder. With android, the example plays Android's part for sharing.
	/// </summary>
	public static void Start (string saveFolder, bool android = true)
	{
		// Reset marks everything from an earlier run destroyed, so the scripts' static instances
		// compare equal to null and BannerAdScript's singleton check keeps the new banner instead
		// of destroying it.
		Engine.Reset ();
		// A relative folder is resolved against the current directory; PlayerPrefs rereads its
		// file whenever this path differs from the one it last read.
		Application.persistentDataPath = Path.GetFullPath (saveFolder);
		Engine.Register ("MainScreen", MainScreen);
		for (int i = 1; i <= 17; i++) {
			// A copy per pass is needed: the lambdas would otherwise share the loop variable and,
			// once the loop ends at 18, all build Level18.
			int scene = i;
			Engine.Register ("Level" + scene, () => Level (scene));
		}
		if (android) {
			// Static fields are stored per class name, so any later AndroidJavaClass for
			// "android.content.Intent" reads these two values back with GetStatic.
			AndroidJavaClass intent = new AndroidJavaClass ("android.content.Intent");
			intent.SetStatic ("ACTION_SEND", "android.intent.action.SEND");
			intent.SetStatic ("EXTRA_TEXT", "android.intent.extra.TEXT");
			new AndroidJavaClass ("com.unity3d.player.UnityPlayer").SetStatic ("currentActivity", activity = new AndroidJavaObject ("com.unity3d.player.UnityPlayerActivity"));
		}
		// Load builds and starts MainScreen without sending OnLevelWasLoaded, which only later
		// scene changes in Frame send.
		Engine.Load ("MainScreen");
	}

	/// <summary>
	/// The activity that the example plays, which ShareGame hands its intent to.
	/// </summary>
	public static AndroidJavaObject activity;

	static void MainScreen ()
	{
		GameMenuController menu = Make ("GameMenu").AddComponent<GameMenuController> ();
		GameObject music = Make ("MenuMusic");
		music.AddComponent<AudioSource> ();
		music.AddComponent<MusicController> ();
		Make ("BannerAd").AddComponent<BannerAdScript> ();
		Make ("LevelInterstitialAd").AddComponent<InterstitialAdForLevelScript> ();
		Make ("Toast").AddComponent<ShowToast> ();
		Camera cam = Make ("Camera").AddComponent<Camera> ();
		Animator title = Make ("Title").AddComponent<Animator> ();
		// Objects made inactive get no Awake or Start until something calls SetActive(true) on
		// them.
		GameObject menuBg = Make ("MenuBG", null, false);
		menuBg.AddComponent<Animator> ();
		GameObject fade = Make ("FadePanel", null, false);
		Animator fadeAnim = fade.AddComponent<Animator> ();

		GameObject main = Make ("MainPanel");
		Animator mainAnim = main.AddComponent<Animator> ();
		Button play = MakeButton ("Play", main, menu.OpenLevelMenu);
		Button setting = MakeButton ("Setting", main, menu.OpenSettingPanel);
		Button share = MakeButton ("Share", main, menu.ShareGame);
		MakeButton ("Start", main, menu.StartGame);

		GameObject levels = Make ("LevelPanel", null, false);
		Animator levelAnim = levels.AddComponent<Animator> ();
		MakeButton ("Back", levels, menu.SlideOutLevelMenu);
		GameObject holder = Make ("LevelHolder", levels);
		((RectTransform) holder.transform).anchoredPosition = new Vector2 (400, 0);
		Sprite unRate = Art ("StarOff");
		// Each of the 85 buttons is named by its number, 1 to 85, the name a click command uses.
		Button[] buttons = new Button[85];
		Image[] locks = new Image[85];
		for (int i = 0; i < 85; i++) {
			Button button = buttons [i] = MakeButton ("" + (i + 1), holder, null);
			// button is declared inside the loop body, so each listener captures its own button
			// and LevelClicked receives the one clicked.
			button.onClick.AddListener (() => menu.LevelClicked (button));
			button.image.sprite = Art ("LevelLocked");
			Image[] stars = new Image[3];
			for (int n = 0; n < 3; n++) {
				stars [n] = Make ("Star" + (n + 1), button.gameObject).AddComponent<Image> ();
				stars [n].sprite = unRate;
			}
			// GameMenuController must declare fields level1 to level85 taking an Image array; all
			// three stars start on the one unRate sprite.
			Set (menu, ("level" + (i + 1), stars));
			locks [i] = Make ("Lock", button.gameObject).AddComponent<Image> ();
			locks [i].sprite = Art ("Lock");
		}

		GameObject settingBg = Make ("SettingPanelBG", null, false);
		settingBg.AddComponent<Animator> ();
		GameObject settingPanel = Make ("SettingPanel", settingBg);
		settingPanel.AddComponent<Animator> ();
		Button musicOnOff = MakeButton ("Music", settingPanel, menu.SoundOnOff);
		MakeButton ("CloseSetting", settingPanel, menu.CloseVolumeDialog);

		GameObject exitBg = Make ("ExitPanelBG", null, false);
		exitBg.AddComponent<Animator> ();
		GameObject exitPanel = Make ("ExitPanel", exitBg);
		Animator exitAnim = exitPanel.AddComponent<Animator> ();
		MakeButton ("ExitYes", exitPanel, menu.ExitFromGame);
		MakeButton ("ExitNo", exitPanel, menu.DoNotExitFromGame);

		// Every name here must match a field of GameMenuController. Art makes a new Sprite each
		// call, so only unRate is the same object the stars hold.
		Set (menu, ("levelPanel", levelAnim), ("mainPanel", mainAnim), ("mainTitle", title),
			("btnShareAnim", share.gameObject.AddComponent<Animator> ()), ("btnPlayAnim", play.gameObject.AddComponent<Animator> ()),
			("btnSettingAnim", setting.gameObject.AddComponent<Animator> ()), ("levelPanelObject", levels), ("mainPanelObject", main),
			("fadeInPanel", fade), ("lockImages", locks), ("cam", cam), ("btnLevel", buttons), ("exitPanelAnim", exitAnim),
			("fadeInAnim", fadeAnim), ("unLockImg", Art ("LevelOpen")), ("Rate", Art ("StarOn")), ("unRate", unRate),
			("levelHolderPanel", holder), ("musicButtonSprite", new[] { Art ("MusicOn"), Art ("MusicOff") }),
			("musicOnOff", musicOnOff), ("ExitPanelBG", exitBg), ("SettingPanel", settingPanel),
			("SettingPanelBG", settingBg), ("MenuBG", menuBg));
	}

	/// <summary>
	/// Every level is built alike except isAbove12Levels, true for Level13 to Level17; the catapult
	/// is the sixth entry of stages, after five stages.
	/// </summary>
	static void Level (int scene)
	{
		GamePlayController game = Make ("GamePlay").AddComponent<GamePlayController> ();
		GameObject[] stages = new GameObject[6];
		for (int i = 0; i < 5; i++) {
			stages [i] = Make ("Stage" + (i + 1));
		}
		GameObject catapult = stages [5] = Make ("Catapult");
		GameObject ball = Make ("Ball", catapult);
		ball.tag = "Bomb";
		// Position and kinematic flag are set before any Awake, so ProjectileDragging records (-6,
		// 1, 0) as its rest point and the Ball stays put until released.
		ball.transform.position = new Vector3 (-6, 1, 0);
		ball.AddComponent<Rigidbody2D> ().isKinematic = true;
		ProjectileDragging dragging = ball.AddComponent<ProjectileDragging> ();
		dragging.catapultLineFront = Make ("BandFront", catapult).AddComponent<LineRenderer> ();
		dragging.catapultLineFront.transform.position = new Vector3 (-5.7f, 1.5f, 0);
		dragging.catapultLineBack = Make ("BandBack", catapult).AddComponent<LineRenderer> ();
		dragging.catapultLineBack.transform.position = new Vector3 (-6.3f, 1.5f, 0);

		GameObject[] birds = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			// Five inactive birds stand at x = 5, 7, 9, 11 and 13; their scripts wake only once
			// shown.
			birds [i] = Make ("Bird" + (i + 1), null, false);
			birds [i].transform.position = new Vector3 (5 + 2 * i, 0, 0);
			birds [i].AddComponent<Rigidbody2D> ();
			birds [i].AddComponent<BirdCollisionScript> ();
		}
		game.BallImages = new Image[6];
		for (int i = 0; i < 6; i++) {
			game.BallImages [i] = Make ("BallImage" + (i + 1), null, false).AddComponent<Image> ();
			game.BallImages [i].sprite = Art ("Ball");
		}
		game.isAbove12Levels = scene >= 13;

		GameObject tapPanel = Make ("TapToStartPanel");
		Button tap = MakeButton ("TapToStart", tapPanel, game.PlayGame);
		GameObject result = Make ("ResultPanel");
		result.AddComponent<Animator> ();
		Make ("PanelText", result).AddComponent<Text> ();
		Button next = MakeButton ("NextOrRestart", result, null);
		Make ("Text", next.gameObject).AddComponent<Text> ();
		ScoreScript score = Make ("Score").AddComponent<ScoreScript> ();
		MakeButton ("Home", result, score.Home);
		Animator[] stars = new Animator[3];
		for (int i = 0; i < 3; i++) {
			stars [i] = Make ("Star" + (i + 1), result).AddComponent<Animator> ();
		}
		GameObject dialogBg = Make ("DialogBG", null, false);
		dialogBg.AddComponent<Animator> ();
		Set (score, ("dailogBg", dialogBg));
		Set (game, ("gameComponent", stages), ("enmyBirds", birds), ("tapToStart", tap), ("pausePanel", result),
			("btnNextOrRestart", next), ("Rate1Anim", stars [0]), ("Rate2Anim", stars [1]), ("Rate3Anim", stars [2]),
			("TapToStartPanel", tapPanel));

		Make ("NextLevelInterstitialAd").AddComponent<NextLevelInterstitialAdScript> ();
		GameObject music = Make ("LevelMusic");
		music.AddComponent<AudioSource> ();
		music.AddComponent<LevelMusicController> ();

		// Made last, so that it follows the Ball after the Ball has moved in the same frame.
		GameObject cam = Make ("Camera");
		cam.transform.position = new Vector3 (-6, 0, -10);
		cam.AddComponent<Camera> ();
		ProjectileFollow follow = cam.AddComponent<ProjectileFollow> ();
		follow.projectile = ball.transform;
		follow.farLeft = Make ("FarLeft", cam).transform;
		// Transform positions are not relative to the parent here, so FarLeft and FarRight sit at
		// world x = -7 and 20 wherever the camera is.
		follow.farLeft.position = new Vector3 (-7, 0, 0);
		follow.farRight = Make ("FarRight", cam).transform;
		follow.farRight.position = new Vector3 (20, 0, 0);
	}

	/// <summary>
	/// Without a parent the object is a root. SetActive(true) asks Engine to wake scripts, which it
	/// skips while a builder runs.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, bool active = true)
	{
		GameObject made = new GameObject (name);
		made.transform.SetParent (parent?.transform);
		made.SetActive (active);
		return made;
	}

	static Button MakeButton (string name, GameObject parent, Action onClick)
	{
		GameObject made = Make (name, parent);
		made.AddComponent<Image> ().sprite = Art (name);
		Button button = made.AddComponent<Button> ();
		if (onClick != null) {
			button.onClick.AddListener (onClick);
		}
		return button;
	}

	static Sprite Art (string name) => new Sprite { name = name };

	static void Set (object script, params (string field, object value)[] fields)
	{
		foreach ((string field, object value) in fields) {
			// GetField finds public and private instance fields of the script's own type; a wrong
			// name gives null so SetValue throws, and a value of the wrong type also makes it
			// throw.
			script.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue (script, value);
		}
	}
}
