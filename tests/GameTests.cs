/*
 * Plays the game's menu and level scenes by feeding typed commands such as wait, click, drag, key
 * and hit through Program.Run, then checks live objects, PlayerPrefs, animator states and
 * Time.timeScale. Each test gets its own temporary save directory, and the constructor starts the
 * scenes on it before the test body runs. The helpers look objects up by name in
 * Engine.liveObjects, so every assertion reads whatever the last command left behind. Static state
 * such as PlayerPrefs, Banner.showing and Time.timeScale is shared by all tests, which is why
 * parallel test runs are turned off for the assembly.
 */
using System;
using System.IO;
using System.Linq;
using AdNetwork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The menu and the levels, each played from the example's scenes with typed commands, then the rules they rest on.
/// </summary>
public class GameTests : IDisposable {

	/// <summary>
	/// xUnit builds a new instance for each test, so each test saves into a fresh directory and no
	/// prefs carry over between tests.
	/// </summary>
	readonly string save = Directory.CreateTempSubdirectory ().FullName;

	public GameTests ()
	{
		Scenes.Start (save);
	}

	public void Dispose ()
	{
		// The delete is recursive, so it also removes the prefs file written inside the directory.
		Directory.Delete (save, true);
	}

	/// <summary>
	/// Commands run strictly in order, and a wait advances game time, so where a wait sits decides
	/// what state the next click meets.
	/// </summary>
	static void Run (params string[] lines)
	{
		foreach (string line in lines) {
			Program.Run (line);
		}
	}

	/// <summary>
	/// First throws when no live object has the name, so a missing object fails the test with an
	/// exception rather than a null.
	/// </summary>
	static GameObject Find (string name) => Engine.liveObjects.First (o => o.name == name);

	static T Get<T> (string name) where T : class => Find (name).GetComponent<T> ();

	static bool Active (string name) => Find (name).activeInHierarchy;

	static string State (string name) => Get<Animator> (name).state;

	static GameObject Child (string name, int index) => Find (name).transform.GetChild (index).gameObject;

	/// <summary>
	/// Reads the sprite names of the first three children of the level button named by its number;
	/// child 3 is checked separately with activeSelf.
	/// </summary>
	static string[] Stars (int level) => Enumerable.Range (0, 3).Select (n => Child ("" + level, n).GetComponent<Image> ().sprite.name).ToArray ();

	/// <summary>
	/// Uses the timings traced in the first test: by 3.1 s the menu takes clicks, 1.2 s lets the
	/// level panel open, and 1.1 s lets the chosen scene load.
	/// </summary>
	static void ChooseLevel (int level) => Run ("wait 3.1", "click Play", "wait 1.2", "click " + level, "wait 1.1");

	/// <summary>
	/// Drags the ball back and waits 1.1 s, by which time the ball is back at (-6, 1) and
	/// kinematic, ready for another throw.
	/// </summary>
	static void Throw () => Run ("drag Ball -8 1", "wait 1.1");

	[Fact]
	public void FirstRunWritesTheDefaultsAndTheIntroComesInOneSecondApart ()
	{
		// On a first run the defaults read IsFirstTime 1, OpenLevel 0 and IsMusicOn 1, and the
		// rating key "85" is still 0.
		Assert.Equal (new[] { 1, 0, 1, 0 }, new[] { "IsFirstTime", "OpenLevel", "IsMusicOn", "85" }.Select (PlayerPrefs.GetInt));
		// At 0.9 s neither button responds yet, so no panel opens.
		Run ("wait 0.9", "click Play", "click Setting");
		Assert.Null (State ("Title"));
		Assert.False (Active ("LevelPanel") || Active ("SettingPanelBG"));
		// At 1.1 s the title has zoomed out but Play has not; at 2.1 s Play has zoomed out but
		// still opens nothing; at 3.1 s Settings opens.
		Run ("wait 0.2");
		Assert.Equal ("ZoomOut", State ("Title"));
		Assert.True (Active ("MenuBG"));
		Assert.Null (State ("Play"));
		Run ("wait 1", "click Play");
		Assert.Equal ("ZoomOut", State ("Play"));
		Assert.False (Active ("LevelPanel"));
		Run ("wait 1", "click Setting");
		Assert.True (Active ("SettingPanelBG"));
		Assert.True (Get<AudioSource> ("MenuMusic").isPlaying);
		Assert.NotNull (Banner.showing);
	}

	[Fact]
	public void ALaterRunKeepsTheSavesAndShowsOpenedLevelsWithTheirStars ()
	{
		// These values are set before restarting, so the menu reads them on load: levels 1 and 2
		// are open, level 1 is rated 3 and level 2 is rated 1.
		PlayerPrefs.SetInt ("OpenLevel", 2);
		PlayerPrefs.SetInt ("1", 3);
		PlayerPrefs.SetInt ("2", 1);
		PlayerPrefs.SetInt ("IsMusicOn", 0);
		Scenes.Start (save);
		Run ("wait 0.1");
		Assert.Equal (2, PlayerPrefs.GetInt ("OpenLevel"));
		Assert.Equal (new[] { false, false, true }, new[] { 1, 2, 3 }.Select (l => Child ("" + l, 3).activeSelf));
		Assert.Equal (new[] { "StarOn", "StarOn", "StarOn" }, Stars (1));
		Assert.Equal (new[] { "StarOn", "StarOff", "StarOff" }, Stars (2));
		Assert.Equal (new[] { "StarOff", "StarOff", "StarOff" }, Stars (3));
		Assert.Equal ("MusicOff", Get<Image> ("Music").sprite.name);
		Assert.False (Get<AudioSource> ("MenuMusic").isPlaying);
	}

	[Fact]
	public void PlayOpensTheLevelMenuAtItsStartAndBackOrEscapeReturns ()
	{
		Run ("wait 3.1", "click Play", "wait 1.2");
		Assert.True (Active ("LevelPanel"));
		Assert.False (Active ("MainPanel"));
		Run ("click Back", "wait 1.2");
		Assert.True (Active ("MainPanel"));
		Assert.False (Active ("LevelPanel"));
		RectTransform holder = Get<RectTransform> ("LevelHolder");
		// Moves the holder away; opening the level menu again puts it back at x = 400.
		holder.anchoredPosition = new Vector2 (-900, 0);
		Run ("click Play", "wait 1.2");
		Assert.Equal (400, holder.anchoredPosition.x);
		// Escape from the level panel returns to the main panel and does not raise the exit
		// dialog.
		Run ("key escape", "wait 1.2");
		Assert.True (Active ("MainPanel"));
		Assert.False (Active ("LevelPanel") || Active ("ExitPanelBG"));
	}

	[Theory]
	[InlineData (1, "Level1", 1)]
	[InlineData (5, "Level1", 5)]
	[InlineData (6, "Level2", 1)]
	[InlineData (85, "Level17", 5)]
	public void ChoosingALevelLoadsItsSceneWithLevelAndBall (int level, string scene, int ball)
	{
		// OpenLevel 84 lets any level up to 85 be chosen. Five levels share a scene: level 6 is
		// scene Level2 with Ball 1, and level 85 is Level17 with Ball 5.
		PlayerPrefs.SetInt ("OpenLevel", 84);
		ChooseLevel (level);
		Assert.Equal (scene, Application.loadedLevelName);
		Assert.Equal (level, PlayerPrefs.GetInt ("Level"));
		Assert.Equal (ball, PlayerPrefs.GetInt ("Ball"));
	}

	[Fact]
	public void ALevelBeyondOpenLevelPlusOneIsRefused ()
	{
		// With OpenLevel 1 only levels up to 2 can be chosen, so level 3 leaves the main screen
		// and its panel in place.
		PlayerPrefs.SetInt ("OpenLevel", 1);
		ChooseLevel (3);
		Assert.Equal ("MainScreen", Application.loadedLevelName);
		Assert.True (Active ("LevelPanel"));
		Run ("click 2", "wait 1.1");
		Assert.Equal ("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeOpensTheExitDialogExceptOverTheSettings ()
	{
		// Escape while Settings is open does nothing; it opens the exit dialog only after Settings
		// closes.
		Run ("wait 3.1", "click Setting", "key escape", "wait 0.1");
		Assert.False (Active ("ExitPanelBG"));
		Run ("click CloseSetting", "wait 1.1", "key escape", "wait 0.1");
		Assert.True (Active ("ExitPanelBG"));
		Assert.Equal ("SlideIn", State ("ExitPanel"));
		Run ("click ExitNo", "wait 1.1");
		Assert.False (Active ("ExitPanelBG"));
		Run ("key escape", "wait 0.1", "click ExitYes");
		// ExitYes ends the run, which shows up as Engine.quit.
		Assert.True (Engine.quit);
	}

	[Fact]
	public void TheSettingsDialogOpensAndCloses ()
	{
		Run ("wait 3.1", "click Setting");
		Assert.True (Active ("SettingPanelBG"));
		Assert.Equal ("SlideIn", State ("SettingPanel"));
		Run ("click CloseSetting", "wait 1.1");
		Assert.False (Active ("SettingPanelBG"));
	}

	[Fact]
	public void MusicOnOffChangesTheSpriteTheSettingAndTheMusicTogether ()
	{
		Run ("wait 3.1", "click Setting", "click Music");
		Assert.Equal ("MusicOff", Get<Image> ("Music").sprite.name);
		Assert.Equal (0, PlayerPrefs.GetInt ("IsMusicOn"));
		Assert.False (Get<AudioSource> ("MenuMusic").isPlaying);
		Run ("click Music");
		Assert.Equal ("MusicOn", Get<Image> ("Music").sprite.name);
		Assert.Equal (1, PlayerPrefs.GetInt ("IsMusicOn"));
		Assert.True (Get<AudioSource> ("MenuMusic").isPlaying);
	}

	[Fact]
	public void ShareHandsASendIntentWithTheLinkToTheActivity ()
	{
		// Scenes.activity records each call it receives; exactly one is expected, and the intent
		// it carries records its own setAction and putExtra calls.
		Run ("click Share");
		(string method, object[] args) = Assert.Single (Scenes.activity.calls);
		Assert.Equal ("startActivity", method);
		AndroidJavaObject intent = (AndroidJavaObject) args [0];
		Assert.Contains (intent.calls, c => c.method == "setAction" && (string) c.args [0] == "android.intent.action.SEND");
		Assert.Contains (intent.calls, c => c.method == "putExtra" && c.args.SequenceEqual (new[] { "android.intent.extra.TEXT", "https://www.google.co.in" }));
	}

	[Fact]
	public void ShareWithoutTheBridgePutsItsMessageOnTheClipboard ()
	{
		// Started with false as the second argument, Share writes a message mentioning ACTION_SEND
		// to the clipboard.
		Scenes.Start (save, false);
		Run ("click Share");
		Assert.Contains ("ACTION_SEND", GUIUtility.systemCopyBuffer);
	}

	[Fact]
	public void StartLoadsLevel6 ()
	{
		// Start needs no waits and loads scene Level6 straight away.
		Run ("click Start");
		Assert.Equal ("Level6", Application.loadedLevelName);
	}

	[Fact]
	public void ALevelStartsWithTheStageHiddenAndBallPlusOneBallImages ()
	{
		PlayerPrefs.SetInt ("OpenLevel", 2);
		// Level 3 runs with Ball 3, and four ball images show, one more than Ball.
		ChooseLevel (3);
		Run ("wait 0.1");
		Assert.All (new[] { "Stage1", "Stage5", "Catapult", "Bird1" }, name => Assert.False (Active (name)));
		Assert.Equal (new[] { true, true, true, true, false }, Enumerable.Range (1, 5).Select (i => Active ("BallImage" + i)));
		Assert.True (Active ("TapToStart"));
	}

	// On Level13: the one-second preview, and every bird with isAbove12Levels
	[Fact]
	public void Level13PlaysOneSecondThenFreezesAndShowsEveryBirdOnTap ()
	{
		// Level 61 gives scene Level13, since (61 - 1) / 5 + 1 = 13. The first tap runs one second
		// and then sets timeScale to 0, and the second tap resumes play with every bird shown.
		PlayerPrefs.SetInt ("OpenLevel", 84);
		ChooseLevel (61);
		Run ("click TapToStart");
		Assert.True (Active ("TapToStart"));
		Run ("wait 1");
		Assert.Equal (0, Time.timeScale);
		Run ("click TapToStart");
		Assert.Equal (1, Time.timeScale);
		Assert.True (Active ("Bird5"));
		Assert.False (Active ("Stage2"));
	}

	[Fact]
	public void TapToStartShowsBallStagesTheCatapultBirdsAndBands ()
	{
		// Level 2 has Ball 2, so Stage2 and Bird2 show while Stage3 and Bird3 stay hidden.
		PlayerPrefs.SetInt ("OpenLevel", 2);
		ChooseLevel (2);
		Run ("click TapToStart");
		Assert.False (Active ("TapToStartPanel"));
		Assert.Equal (new[] { true, false, true, true, false }, new[] { "Stage2", "Stage3", "Catapult", "Bird2", "Bird3" }.Select (Active));
		Assert.Equal ("(-5.7, 1.5, 0) (-6, 1, 0)", string.Join (" ", Get<LineRenderer> ("BandFront").positions));
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void ADragWithinTheStretchThrowsTheBallOnceAndItComesBack ()
	{
		ChooseLevel (1);
		Run ("click TapToStart", "drag Ball -7 1");
		// The third argument is the precision in decimal places. Within the stretch, the ball
		// simply follows the drag.
		Assert.Equal (-7, Find ("Ball").transform.position.x, 3);
		// A drag past the limit holds the ball at x = -9, launches it at 30 in x, and takes
		// countThrow to 2 after the two drags.
		Run ("drag Ball -12 1");
		Rigidbody2D ball = Get<Rigidbody2D> ("Ball");
		Assert.Equal (-9, ball.transform.position.x, 3);
		Assert.Equal (30, ball.velocity.x, 3);
		Assert.False (ball.isKinematic);
		Assert.Equal (2, ProjectileDragging.instance.countThrow);
		Run ("wait 1.1");
		Assert.Equal ("(-6, 1, 0) (0, 0)", ball.transform.position + " " + ball.velocity);
		Assert.True (ball.isKinematic);
	}

	[Fact]
	public void ABirdHitByTheBombIsPushedAwayAndCountsOnce ()
	{
		PlayerPrefs.SetInt ("OpenLevel", 2);
		ChooseLevel (2);
		// A bird hitting another bird counts no death, while a hit from the ball pushes the bird
		// toward +x.
		Run ("click TapToStart", "hit Bird1 Bird2");
		Assert.Equal (0, GamePlayController.instance.diedBirds);
		Run ("hit Bird1 Ball");
		Assert.True (Get<Rigidbody2D> ("Bird1").velocity.x > 0);
		Run ("drag Ball -9 1", "hit Bird2 Ball");
		Assert.True (Get<Rigidbody2D> ("Bird2").velocity.x > 0);
		// Bird1 was already counted, so this further contact leaves diedBirds at 2.
		Run ("hit Ball Bird1");
		Assert.Equal (2, GamePlayController.instance.diedBirds);
	}

	[Fact]
	public void ClearingLevel1WithOneThrowGivesThreeStarsAndFreezes ()
	{
		ChooseLevel (1);
		// After one throw and the only bird hit, the result dialog is up within 3.2 s. OpenLevel
		// rises from 0 to 1 and level 1 is rated 3.
		Run ("click TapToStart", "drag Ball -9 1", "hit Bird1 Ball", "wait 3.2");
		Assert.Equal (1, PlayerPrefs.GetInt ("OpenLevel"));
		Assert.Equal (3, PlayerPrefs.GetInt ("1"));
		Assert.Equal ("Level Cleared", Get<Text> ("PanelText").text);
		Assert.Equal ("Next", Get<Text> ("Text").text);
		Assert.Equal ("StarThree", State ("Star3"));
		Assert.True (Active ("DialogBG"));
		Assert.Equal (0, Time.timeScale);
	}

	// Stars by throws around Ball; -1 is no saved rating, which is written directly; OpenLevel never falls.
	[Theory]
	[InlineData (3, 0, 1, 1)]
	[InlineData (3, 3, 1, 3)]
	[InlineData (2, -1, 2, 2)]
	public void StarsFollowTheThrowsAndASavedRatingNeverFalls (int throws, int saved, int stars, int savedAfter)
	{
		// Writes the prefs file as "key value" lines and leaves out the level 1 rating when saved
		// is -1. Traced cases: 3 throws give 1 star and a saved 0 becomes 1; a saved 3 stays 3; 2
		// throws give 2 stars and are saved directly.
		File.WriteAllText (Path.Combine (save, "PlayerPrefs.txt"), "IsFirstTime 1\nOpenLevel 5\nIsMusicOn 1\n" + (saved < 0 ? "" : "1 " + saved));
		Scenes.Start (save);
		ChooseLevel (1);
		Run ("click TapToStart");
		for (int i = 0; i < throws; i++) {
			Throw ();
		}
		Run ("hit Bird1 Ball", "wait 3.2");
		// A star's animator holds a non-null state only when that star was played.
		Assert.Equal (new[] { true, stars > 1, stars > 2 }, new[] { 1, 2, 3 }.Select (n => State ("Star" + n) != null));
		Assert.Equal (savedAfter, PlayerPrefs.GetInt ("1"));
		Assert.Equal (5, PlayerPrefs.GetInt ("OpenLevel"));
	}

	[Fact]
	public void ClearingLevel85SaysAllLevelClearAndDisablesNext ()
	{
		// Level 85 has five birds, and clearing the last level leaves OpenLevel at 85 with Next
		// disabled.
		PlayerPrefs.SetInt ("OpenLevel", 84);
		ChooseLevel (85);
		Run ("wait 1", "click TapToStart", "drag Ball -9 1");
		for (int i = 1; i <= 5; i++) {
			Run ("hit Bird" + i + " Ball");
		}
		Run ("wait 0.1");
		Assert.Equal (85, PlayerPrefs.GetInt ("OpenLevel"));
		Assert.Equal ("All Level Clear", Get<Text> ("PanelText").text);
		Assert.False (Get<Button> ("NextOrRestart").interactable);
	}

	[Fact]
	public void NextPlaysLevel2AndHomeShowsBothRatings ()
	{
		ChooseLevel (1);
		// Level 2 loads in the same Level1 scene with Ball 2. Three throws with Ball 2 still earn
		// 2 stars.
		Run ("click TapToStart", "drag Ball -9 1", "hit Bird1 Ball", "wait 3.2", "click NextOrRestart");
		Assert.Equal ("Level1", Application.loadedLevelName);
		Assert.Equal (new[] { 2, 2 }, new[] { "Level", "Ball" }.Select (PlayerPrefs.GetInt));
		Run ("click TapToStart");
		Throw ();
		Throw ();
		Throw ();
		Run ("hit Bird1 Ball", "hit Bird2 Ball", "wait 3.2", "click Home", "wait 0.1");
		Assert.Equal ("MainScreen", Application.loadedLevelName);
		Assert.Equal (new[] { "StarOn", "StarOn", "StarOn" }, Stars (1));
		Assert.Equal (new[] { "StarOn", "StarOn", "StarOff" }, Stars (2));
		Assert.False (Child ("2", 3).activeSelf);
	}

	// Level to scene and Ball in GoToNextLevel; past 85 nothing loads.
	[Theory]
	[InlineData (5, "Level2", 6, 1)]
	[InlineData (84, "Level17", 85, 5)]
	[InlineData (85, "Level6", 85, 0)]
	public void GoToNextLevelLoadsTheNextLevelsSceneWithItsBall (int level, string scene, int next, int ball)
	{
		// Start loads a level scene so GamePlayController.instance exists, and then Level is
		// overwritten. From 85 nothing loads, and Ball stays 0.
		Run ("click Start", "wait 0.1");
		PlayerPrefs.SetInt ("Level", level);
		GamePlayController.instance.GoToNextLevel ();
		Run ("wait 0.1");
		Assert.Equal (scene, Application.loadedLevelName);
		Assert.Equal (new[] { next, ball }, new[] { "Level", "Ball" }.Select (PlayerPrefs.GetInt));
	}

	[Fact]
	public void MusicAndTheBannerFollowTheScene ()
	{
		ChooseLevel (1);
		Assert.False (Get<AudioSource> ("MenuMusic").isPlaying);
		Assert.True (Get<AudioSource> ("LevelMusic").isPlaying);
		Assert.Null (Banner.showing);
		Run ("click Home", "wait 0.1");
		Assert.True (Get<AudioSource> ("MenuMusic").isPlaying);
		Assert.False (Get<AudioSource> ("LevelMusic").isPlaying);
		Assert.NotNull (Banner.showing);
		Run ("click Start", "wait 0.1");
		Assert.NotNull (Banner.showing);
		// With no waits between them, each of MenuMusic, BannerAd and LevelMusic still exists
		// exactly once across the reloads.
		Run ("click Home", "click Start");
		Assert.Equal (new[] { 1, 1, 1 }, new[] { "MenuMusic", "BannerAd", "LevelMusic" }.Select (n => Engine.liveObjects.Count (o => o.name == n)));
	}

	[Fact]
	public void TheCameraFollowsTheBallAndStopsAtFarLeft ()
	{
		// The camera follows the ball's x down to -7: the ball at -6.5 puts the camera at -6.5,
		// but the ball held at -9 leaves it at -7.
		ChooseLevel (1);
		Run ("click TapToStart", "drag Ball -6.5 1");
		Assert.Equal (-6.5, Find ("Camera").transform.position.x, 3);
		Run ("drag Ball -12 1");
		Assert.Equal (-7, Find ("Camera").transform.position.x, 3);
	}
}
