/*
 * Runs the main menu scene. It creates default progress in PlayerPrefs on first run, marks
 * unlocked level buttons with their star ratings, plays a staged intro, and switches between the
 * main panel, the level panel and the settings and exit dialogs using Animator states and timed
 * coroutines. A flag set at the end of the intro must be true before the settings and level menus
 * can open. Choosing a level goes through LevelClicked, which shows an interstitial ad, and then
 * PerformLevelButtonClick. That method checks the unlock limit, and SlideOutLevelMenu stores the
 * Level and Ball keys and loads one of seventeen scenes, each covering five levels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;

public class GameMenuController : MonoBehaviour 
{
	/// <summary>
	/// Holds the first instance that runs Awake; a later instance does not replace it.
	/// </summary>
	public static GameMenuController instance;
	
	#region private Animator Variable
	[SerializeField]
	private Animator levelPanel;
    [SerializeField]
    private Animator mainPanel;
	[SerializeField]
	private Animator mainTitle;
    [SerializeField]
    private Animator btnShareAnim;
    [SerializeField]
    private Animator btnPlayAnim;
    [SerializeField]
    private Animator btnSettingAnim;
	[SerializeField]
	private GameObject levelPanelObject;
	[SerializeField]
	private GameObject mainPanelObject;
	[SerializeField]
	private GameObject fadeInPanel;
	/// <summary>
	/// Lock overlays indexed from zero, where entry i covers the level at position i + 1. This
	/// array is bounds-checked in SlideInMainPanel, so it may hold fewer entries than btnLevel.
	/// </summary>
	[SerializeField]
	private UnityEngine.UI.Image[] lockImages;
	[SerializeField]
	private Camera cam;
    /// <summary>
    /// Level buttons indexed like lockImages. SlideInMainPanel indexes this array without a bounds
    /// check, so it needs at least OpenLevel entries.
    /// </summary>
    [SerializeField]
    private Button[] btnLevel;
    [SerializeField]
    private Animator exitPanelAnim;
    [SerializeField]
    private Animator fadeInAnim;
    [SerializeField]
    private Sprite unLockImg;
    [SerializeField]
    private Sprite Rate;
    [SerializeField]
    private Sprite unRate;
    [SerializeField]
    private GameObject levelHolderPanel;
    /// <summary>
    /// Star images for each level. Awake gathers them in order into alListRateArray, and
    /// SlideInMainPanel reads elements 0 to 2 of each, so each array needs at least three images.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Image[] level1;
    [SerializeField]
    private UnityEngine.UI.Image[] level2;
    [SerializeField]
    private UnityEngine.UI.Image[] level3;
    [SerializeField]
    private UnityEngine.UI.Image[] level4;
    [SerializeField]
    private UnityEngine.UI.Image[] level5;
    [SerializeField]
    private UnityEngine.UI.Image[] level6;
    [SerializeField]
    private UnityEngine.UI.Image[] level7;
    [SerializeField]
    private UnityEngine.UI.Image[] level8;
    [SerializeField]
    private UnityEngine.UI.Image[] level9;
    [SerializeField]
    private UnityEngine.UI.Image[] level10;
    [SerializeField]
    private UnityEngine.UI.Image[] level11;
    [SerializeField]
    private UnityEngine.UI.Image[] level12;
    [SerializeField]
    private UnityEngine.UI.Image[] level13;
    [SerializeField]
    private UnityEngine.UI.Image[] level14;
    [SerializeField]
    private UnityEngine.UI.Image[] level15;
    [SerializeField]
    private UnityEngine.UI.Image[] level16;
    [SerializeField]
    private UnityEngine.UI.Image[] level17;
    [SerializeField]
    private UnityEngine.UI.Image[] level18;
    [SerializeField]
    private UnityEngine.UI.Image[] level19;
    [SerializeField]
    private UnityEngine.UI.Image[] level20;
    [SerializeField]
    private UnityEngine.UI.Image[] level21;
    [SerializeField]
    private UnityEngine.UI.Image[] level22;
    [SerializeField]
    private UnityEngine.UI.Image[] level23;
    [SerializeField]
    private UnityEngine.UI.Image[] level24;
    [SerializeField]
    private UnityEngine.UI.Image[] level25;
    [SerializeField]
    private UnityEngine.UI.Image[] level26;
    [SerializeField]
    private UnityEngine.UI.Image[] level27;
    [SerializeField]
    private UnityEngine.UI.Image[] level28;
    [SerializeField]
    private UnityEngine.UI.Image[] level29;
    [SerializeField]
    private UnityEngine.UI.Image[] level30;
    [SerializeField]
    private UnityEngine.UI.Image[] level31;
    [SerializeField]
    private UnityEngine.UI.Image[] level32;
    [SerializeField]
    private UnityEngine.UI.Image[] level33;
    [SerializeField]
    private UnityEngine.UI.Image[] level34;
    [SerializeField]
    private UnityEngine.UI.Image[] level35;
    [SerializeField]
    private UnityEngine.UI.Image[] level36;
    [SerializeField]
    private UnityEngine.UI.Image[] level37;
    [SerializeField]
    private UnityEngine.UI.Image[] level38;
    [SerializeField]
    private UnityEngine.UI.Image[] level39;
    [SerializeField]
    private UnityEngine.UI.Image[] level40;
    [SerializeField]
    private UnityEngine.UI.Image[] level41;
    [SerializeField]
    private UnityEngine.UI.Image[] level42;
    [SerializeField]
    private UnityEngine.UI.Image[] level43;
    [SerializeField]
    private UnityEngine.UI.Image[] level44;
    [SerializeField]
    private UnityEngine.UI.Image[] level45;
    [SerializeField]
    private UnityEngine.UI.Image[] level46;
    [SerializeField]
    private UnityEngine.UI.Image[] level47;
    [SerializeField]
    private UnityEngine.UI.Image[] level48;
    [SerializeField]
    private UnityEngine.UI.Image[] level49;
    [SerializeField]
    private UnityEngine.UI.Image[] level50;
    [SerializeField]
    private UnityEngine.UI.Image[] level51;
    [SerializeField]
    private UnityEngine.UI.Image[] level52;
    [SerializeField]
    private UnityEngine.UI.Image[] level53;
    [SerializeField]
    private UnityEngine.UI.Image[] level54;
    [SerializeField]
    private UnityEngine.UI.Image[] level55;
    [SerializeField]
    private UnityEngine.UI.Image[] level56;
    [SerializeField]
    private UnityEngine.UI.Image[] level57;
    [SerializeField]
    private UnityEngine.UI.Image[] level58;
    [SerializeField]
    private UnityEngine.UI.Image[] level59;
    [SerializeField]
    private UnityEngine.UI.Image[] level60;
    [SerializeField]
    private UnityEngine.UI.Image[] level61;
    [SerializeField]
    private UnityEngine.UI.Image[] level62;
    [SerializeField]
    private UnityEngine.UI.Image[] level63;
    [SerializeField]
    private UnityEngine.UI.Image[] level64;
    [SerializeField]
    private UnityEngine.UI.Image[] level65;
    [SerializeField]
    private UnityEngine.UI.Image[] level66;
    [SerializeField]
    private UnityEngine.UI.Image[] level67;
    [SerializeField]
    private UnityEngine.UI.Image[] level68;
    [SerializeField]
    private UnityEngine.UI.Image[] level69;
    [SerializeField]
    private UnityEngine.UI.Image[] level70;
    [SerializeField]
    private UnityEngine.UI.Image[] level71;
    [SerializeField]
    private UnityEngine.UI.Image[] level72;
    [SerializeField]
    private UnityEngine.UI.Image[] level73;
    [SerializeField]
    private UnityEngine.UI.Image[] level74;
    [SerializeField]
    private UnityEngine.UI.Image[] level75;
    [SerializeField]
    private UnityEngine.UI.Image[] level76;
    [SerializeField]
    private UnityEngine.UI.Image[] level77;
    [SerializeField]
    private UnityEngine.UI.Image[] level78;
    [SerializeField]
    private UnityEngine.UI.Image[] level79;
    [SerializeField]
    private UnityEngine.UI.Image[] level80;
    [SerializeField]
    private UnityEngine.UI.Image[] level81;
    [SerializeField]
    private UnityEngine.UI.Image[] level82;
    [SerializeField]
    private UnityEngine.UI.Image[] level83;
    [SerializeField]
    private UnityEngine.UI.Image[] level84;
    [SerializeField]
    private UnityEngine.UI.Image[] level85;

    /// <summary>
    /// Index 0 is the music-on sprite and index 1 the music-off sprite; SlideInMainPanel and
    /// SoundOnOff both rely on this order.
    /// </summary>
    [SerializeField]
    private Sprite[] musicButtonSprite;
    [SerializeField]
    private Button musicOnOff;
    [SerializeField]
    private GameObject ExitPanelBG;

    private RectTransform levelTransform;
    /// <summary>
    /// Horizontal anchored position of the level holder, captured in Start. OpenLevelMenu and
    /// SlideInMainMenu restore it so the level list always reopens at its starting scroll position.
    /// </summary>
    private float anchorPositionX;
    /// <summary>
    /// The button from the most recent LevelClicked call. Until LevelClicked runs it stays null, so
    /// PerformLevelButtonClick must only run after it.
    /// </summary>
    private Button LevelClickArg;
    [SerializeField]
    private GameObject SettingPanel;
    [SerializeField]
    private GameObject SettingPanelBG;

    /// <summary>
    /// False until the intro in SlideInMainPanel has finished its three timed waits;
    /// OpenSettingPanel and OpenLevelMenu do nothing while it is false.
    /// </summary>
    private bool isScreenLoed;
    [SerializeField]
    private GameObject MenuBG;
    /// <summary>
    /// Position i holds the star images for the level whose PlayerPrefs key is i + 1. For example,
    /// position 0 reads key "1" and position 84 reads key "85".
    /// </summary>
    List<Image[]> alListRateArray = new List<Image[]>(85);
    #endregion
    /// <summary>
    /// Runs before Start, so the PlayerPrefs defaults and the star list are ready before
    /// SlideInMainPanel reads them.
    /// </summary>
    void Awake()
	{				
        isScreenLoed = false;
        if (instance == null)
			instance = this;

        Debug.Log("GameMenuController");
        // Only when the IsFirstTime key is absent are the defaults written: OpenLevel 0, music on,
        // and 0 stars under keys "1" to "85". Later runs keep the saved values.
        if (!PlayerPrefs.HasKey("IsFirstTime"))
        {
            PlayerPrefs.SetInt("IsFirstTime", 1);
            PlayerPrefs.SetInt("OpenLevel", 0);
            PlayerPrefs.SetInt("IsMusicOn", 1);
            // The bounds 1 and 85 inclusive match the 85 star arrays and the highest level index
            // that SlideOutLevelMenu handles.
            for (int i = 1; i < 86; i++)
            {
                PlayerPrefs.SetInt("" + i, 0);
            }
        }
        // The insertion order sets the index mapping: level1 goes to position 0, and so on up to
        // level85 at position 84.
        alListRateArray.Add(level1);
        alListRateArray.Add(level2);
        alListRateArray.Add(level3);
        alListRateArray.Add(level4);
        alListRateArray.Add(level5);
        alListRateArray.Add(level6);
        alListRateArray.Add(level7);
        alListRateArray.Add(level8);
        alListRateArray.Add(level9);
        alListRateArray.Add(level10);
        alListRateArray.Add(level11);
        alListRateArray.Add(level12);
        alListRateArray.Add(level13);
        alListRateArray.Add(level14);
        alListRateArray.Add(level15);
        alListRateArray.Add(level16);
        alListRateArray.Add(level17);
        alListRateArray.Add(level18);
        alListRateArray.Add(level19);
        alListRateArray.Add(level20);
        alListRateArray.Add(level21);
        alListRateArray.Add(level22);
        alListRateArray.Add(level23);
        alListRateArray.Add(level24);
        alListRateArray.Add(level25);
        alListRateArray.Add(level26);
        alListRateArray.Add(level27);
        alListRateArray.Add(level28);
        alListRateArray.Add(level29);
        alListRateArray.Add(level30);
        alListRateArray.Add(level31);
        alListRateArray.Add(level32);
        alListRateArray.Add(level33);
        alListRateArray.Add(level34);
        alListRateArray.Add(level35);

        alListRateArray.Add(level36);
        alListRateArray.Add(level37);
        alListRateArray.Add(level38);
        alListRateArray.Add(level39);
        alListRateArray.Add(level40);
        alListRateArray.Add(level41);
        alListRateArray.Add(level42);
        alListRateArray.Add(level43);
        alListRateArray.Add(level44);
        alListRateArray.Add(level45);
        alListRateArray.Add(level46);
        alListRateArray.Add(level47);
        alListRateArray.Add(level48);
        alListRateArray.Add(level49);
        alListRateArray.Add(level50);
        alListRateArray.Add(level51);
        alListRateArray.Add(level52);
        alListRateArray.Add(level53);
        alListRateArray.Add(level54);
        alListRateArray.Add(level55);
        alListRateArray.Add(level56);
        alListRateArray.Add(level57);
        alListRateArray.Add(level58);
        alListRateArray.Add(level59);
        alListRateArray.Add(level60);
        alListRateArray.Add(level61);
        alListRateArray.Add(level62);
        alListRateArray.Add(level63);
        alListRateArray.Add(level64);
        alListRateArray.Add(level65);
        alListRateArray.Add(level66);
        alListRateArray.Add(level67);
        alListRateArray.Add(level68);
        alListRateArray.Add(level69);
        alListRateArray.Add(level70);
        alListRateArray.Add(level71);
        alListRateArray.Add(level72);
        alListRateArray.Add(level73);
        alListRateArray.Add(level74);
        alListRateArray.Add(level75);
        alListRateArray.Add(level76);
        alListRateArray.Add(level77);
        alListRateArray.Add(level78);
        alListRateArray.Add(level79);
        alListRateArray.Add(level80);
        alListRateArray.Add(level81);
        alListRateArray.Add(level82);
        alListRateArray.Add(level83);
        alListRateArray.Add(level84);
        alListRateArray.Add(level85);
        // Sets the game clock back to normal speed whenever this scene wakes.
        Time.timeScale = 1;       
    }
    /// <summary>
    /// levelHolderPanel must have a RectTransform, because the cached reference and its X position
    /// are used by every later reset of the level list.
    /// </summary>
    void Start()
    {
        levelTransform = levelHolderPanel.GetComponent<RectTransform>();
        anchorPositionX = levelTransform.anchoredPosition.x;
        StartCoroutine(SlideInMainPanel());        
    }


    /// <summary>
    /// Shows the saved state first, while the buttons are still hidden, and then reveals the title,
    /// background and buttons one second apart before setting isScreenLoed.
    /// </summary>
    IEnumerator SlideInMainPanel()
    {
        // A stored 1 shows the on sprite; any other value, including 0, shows the off sprite.
        if (PlayerPrefs.GetInt("IsMusicOn") == 1)
        {
            musicOnOff.image.sprite = musicButtonSprite[0];
        }
        else
        {
            musicOnOff.image.sprite = musicButtonSprite[1];
        }
            Debug.Log("Open Level : " + PlayerPrefs.GetInt("OpenLevel"));
            // OpenLevel counts completed levels, so buttons 0 to OpenLevel - 1 get the unlocked
            // sprite and their stars. For example, OpenLevel 3 shows levels 1 to 3 as unlocked
            // with their ratings.
            for (int i = 0; i < PlayerPrefs.GetInt("OpenLevel"); i++)
            {
                if (i < lockImages.Length)
                {
                    lockImages[i].gameObject.SetActive(false);
                }
                btnLevel[i].image.sprite = unLockImg;
                    for (int n = 0; n < 3; n++)
                    {
                        // Each entry is assumed to hold at least three star images.
                        // A star is lit when its position, 1 to 3, is at or below the stored
                        // count. For example, a stored 2 lights the first two stars and dims the
                        // third.
                        if (n + 1 <= PlayerPrefs.GetInt(""+(i+1)))
                        {
                            alListRateArray[i][n].sprite = Rate;
                        }
                        else
                        {
                            alListRateArray[i][n].sprite = unRate;
                        }
                    }                
            }
        yield return CoroutineUtil.WaitForRealSecond(1);
        mainTitle.Play("ZoomOut");
        MenuBG.SetActive(true);
        MenuBG.GetComponent<Animator>().Play("ExitPanelBGAnimation");
        yield return CoroutineUtil.WaitForRealSecond(1);
        btnSettingAnim.Play("ZoomOut");
        btnShareAnim.Play("ZoomOut");
        btnPlayAnim.Play("ZoomOut");        
        yield return CoroutineUtil.WaitForRealSecond(1);
        isScreenLoed = true;
    }

    /// <summary>
    /// Escape first checks the level panel, because during the slide transitions both panels are
    /// active at once; backing out of the level list then takes priority over opening the exit
    /// dialog.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(levelPanelObject.activeInHierarchy)
            {
                StartCoroutine(SlideInMainMenu());
            }
            else if (mainPanelObject.activeInHierarchy)
            {
                OpenExitDialog();
            }
        }
    }

    /// <summary>
    /// Does nothing while the settings background is active, so the exit dialog cannot open over
    /// settings. This includes the one-second fade-out, since the background is turned off only
    /// after it.
    /// </summary>
    public void OpenExitDialog()
    {
        if (!SettingPanelBG.activeInHierarchy)
        {
            StartCoroutine(SlideInExitDialog());
        }
    }

    /// <summary>
    /// The background is activated before its Animator is told to play, because an inactive object
    /// cannot animate. The panel then slides in over it.
    /// </summary>
    IEnumerator SlideInExitDialog()
    {
        ExitPanelBG.SetActive(true);
        ExitPanelBG.GetComponent<Animator>().Play("ExitPanelBGAnimation");
        exitPanelAnim.Play("SlideIn");
        yield return CoroutineUtil.WaitForRealSecond(1);
    }

    public void ExitFromGame()
    {
        Debug.Log("ExirFromGame");
        Application.Quit();
    }

    /// <summary>
    /// Starts the exit panel's fade-out; ExitPanelBG stays active until that coroutine's one-second
    /// wait ends.
    /// </summary>
    public void DoNotExitFromGame()
    {
        StartCoroutine(SlideOutExitPanel());
    }

    public void OpenSettingPanel()
    {
        if(isScreenLoed)
        StartCoroutine(SlideInVolumeDialog());
    }

    /// <summary>
    /// The settings background object is what OpenExitDialog checks, so activating it here is what
    /// blocks the exit dialog while settings are open.
    /// </summary>
    IEnumerator SlideInVolumeDialog()
    {
        SettingPanelBG.SetActive(true);
        SettingPanel.GetComponent<Animator>().Play("SlideIn");
        SettingPanelBG.GetComponent<Animator>().Play("ExitPanelBGAnimation");
        yield return CoroutineUtil.WaitForRealSecond(1);
    }

    public void CloseVolumeDialog()
    {
        StartCoroutine(SlideOutVolumeDialog());
    }

    /// <summary>
    /// The fade-out and slide-out states play first, and the background is turned off only after
    /// one second, so both animations can finish on screen.
    /// </summary>
    IEnumerator SlideOutVolumeDialog()
    {
        SettingPanel.GetComponent<Animator>().Play("SlideOut");
        SettingPanelBG.GetComponent<Animator>().Play("ExitPanelBGAnimationFadeOut");
        yield return CoroutineUtil.WaitForRealSecond(1);
        SettingPanelBG.SetActive(false);
    }

    /// <summary>
    /// Mirrors SlideOutVolumeDialog for the exit dialog: it fades and slides out, waits one second,
    /// then deactivates the background.
    /// </summary>
    IEnumerator SlideOutExitPanel()
    {
        ExitPanelBG.GetComponent<Animator>().Play("ExitPanelBGAnimationFadeOut");
        exitPanelAnim.Play("SlideOut");
        yield return CoroutineUtil.WaitForRealSecond(1);
        ExitPanelBG.SetActive(false);
    }

    /// <summary>
    /// Loads the scene directly and writes no Level or Ball key, so that scene reads whatever
    /// values are already stored.
    /// </summary>
    public void StartGame()
    {
        Application.LoadLevel("Level6");
    }

    /// <summary>
    /// Reads a PNG from the persistent data folder. LoadImage resizes the texture to the decoded
    /// image, replacing the 500 by 500 size given to the constructor. If the file is missing,
    /// File.ReadAllBytes throws.
    /// </summary>
    void LoadImage()
    {
        byte[] fileData = File.ReadAllBytes(Application.persistentDataPath + "/MyGameScreenShort/BirdDiedScreenShot.png");
        Texture2D tex = new Texture2D(500, 500, TextureFormat.RGB24, false);
        tex.filterMode = FilterMode.Trilinear;
        tex.LoadImage(fileData);
        // Sprite.Create needs the 600 by 300 rect to lie inside the texture, so the image must
        // decode to at least that size. The pivot is bottom-centre, at 2 pixels per unit.
        Sprite thumbnail = Sprite.Create(tex, new Rect(0, 0, 600, 300), new Vector2(0.5f, 0.0f), 2.0f);
    }

    #region SlideMainMenu

    public void SlideOutLevelMenu()
    {
        StartCoroutine(SlideInMainMenu());
    }

    /// <summary>
    /// Resets the level list to its cached X position, keeping Y, before sliding it in, so a list
    /// scrolled on a previous visit reopens at the start.
    /// </summary>
    public void OpenLevelMenu()
    {
        if (isScreenLoed)
        {
            levelTransform.anchoredPosition = new Vector2(anchorPositionX, levelTransform.anchoredPosition.y);
            levelHolderPanel.GetComponent<RectTransform>().anchoredPosition = levelTransform.anchoredPosition;
            StartCoroutine(SlideInLevelMenu());
        }
    }

    // Slide In and OutTime
    IEnumerator SlideInLevelMenu()
    {
        // The level panel is activated and starts sliding in 0.1 seconds before the main panel
        // starts sliding out. Both panels stay active until the main panel is turned off after
        // another second.
        levelPanelObject.SetActive(true);
        levelPanel.Play("SlideIn");
        yield return StartCoroutine(CoroutineUtil.WaitForRealSecond(0.1f)) ;
        mainPanel.Play("SlideOut");
        yield return StartCoroutine(CoroutineUtil.WaitForRealSecond(1));
        mainPanelObject.SetActive(false);
    }

    /// <summary>
    /// Reverses SlideInLevelMenu: it resets the list position, starts the level panel's slide-out,
    /// brings the main panel back 0.1 seconds later, and turns the level panel off after one more
    /// second.
    /// </summary>
    IEnumerator SlideInMainMenu()
    {
        levelTransform.anchoredPosition = new Vector2(anchorPositionX, levelTransform.anchoredPosition.y);
        levelHolderPanel.GetComponent<RectTransform>().anchoredPosition = levelTransform.anchoredPosition;
        levelPanel.Play("SlideOut");
        yield return StartCoroutine(CoroutineUtil.WaitForRealSecond(0.1f));
        mainPanelObject.SetActive(true);
        mainPanel.Play("SlideIn");        
        yield return StartCoroutine(CoroutineUtil.WaitForRealSecond(1));
        levelPanelObject.SetActive(false);
    }


    /// <summary>
    /// Fades the screen and hides the level panel over one second, then picks the scene from blocks
    /// of five level indices. Indices 1 to 5 load Level1, 6 to 10 load Level2, and so on up to 81
    /// to 85, which load Level17.
    /// </summary>
    IEnumerator SlideOutLevelMenu(int levelIndex)
    {
	    fadeInPanel.SetActive(true);
	    fadeInAnim.Play("FadeIn");
        levelPanel.Play("SlideOut");
        yield return StartCoroutine(CoroutineUtil.WaitForRealSecond(1));
        levelPanelObject.SetActive(false);

        // Any index below 6, including 0 or a negative one, takes this branch. An index above 85
        // matches no branch, so nothing is stored and no scene is loaded.
        if (levelIndex < 6)
        {
            // Ball is the level's position within its block of five, from 1 to 5. In this branch
            // it equals levelIndex, so level 3 gives 3.
            int ball = levelIndex - 5 + 5;
            Debug.Log("Ball is : " + ball);
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level1");
        }
        else if (levelIndex > 5 && levelIndex < 11)
        {
            // For example, level 7 gives 7 - 10 + 5 = 2, the second level of the Level2 scene.
            // Every later branch applies the same formula using its block's upper bound.
            int ball = levelIndex - 10 + 5;
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level2");
        }
        else if (levelIndex > 10 && levelIndex < 16)
        {
            int ball = levelIndex - 15 + 5;
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level3");
        }
        else if (levelIndex > 15 && levelIndex < 21)
        {
            int ball = levelIndex - 20 + 5;
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level4");
        }
        else if (levelIndex > 20 && levelIndex < 26)
        {
            int ball = levelIndex - 25 + 5;
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level5");
        }
        else if (levelIndex > 25 && levelIndex < 31)
        {
            int ball = levelIndex - 30 + 5;
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level6");
        }
        else if (levelIndex > 30 && levelIndex < 36)
        {
            int ball = levelIndex - 35 + 5;
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level7");
        }
        else if (levelIndex > 35 && levelIndex < 41)
        {
            int ball = levelIndex - 40 + 5;
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level8");
        }
        else if (levelIndex > 40 && levelIndex < 46)
        {
            int ball = levelIndex - 45 + 5;
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level9");
        }
        else if (levelIndex > 45 && levelIndex < 51)
        {
            int ball = levelIndex - 50 + 5;
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level10");
        }
        else if (levelIndex > 50 && levelIndex < 56)
        {
            int ball = levelIndex - 55 + 5;
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level11");
        }
        else if (levelIndex > 55 && levelIndex < 61)
        {
            int ball = levelIndex - 60 + 5;
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level12");
        }
        else if (levelIndex > 60 && levelIndex < 66)
        {
            int ball = levelIndex - 65 + 5;
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level13");
        }
        else if (levelIndex > 65 && levelIndex < 71)
        {
            int ball = levelIndex - 70 + 5;
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level14");
        }
        else if (levelIndex > 70 && levelIndex < 76)
        {
            int ball = levelIndex - 75 + 5;
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level15");
        }
        else if (levelIndex > 75 && levelIndex < 81)
        {
            int ball = levelIndex - 80 + 5;
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level16");
        }
        else if (levelIndex > 80 && levelIndex < 86)
        {
            int ball = levelIndex - 85 + 5;
            PlayerPrefs.SetInt("Level", levelIndex);
            PlayerPrefs.SetInt("Ball", ball);
            Application.LoadLevel("Level17");
        }
    }

    /// <summary>
    /// Only stores the button and asks the interstitial script to show an ad; the level starts
    /// later through PerformLevelButtonClick.
    /// </summary>
    public void LevelClicked(Button level)
    {
        LevelClickArg = level;
        InterstitialAdForLevelScript.instance.ShowInterstitial();
    }

    public void PerformLevelButtonClick()
    {
        // The button's GameObject name must be the level number in digits, because int.Parse
        // throws on any other text.
        int levelIndex = int.Parse(LevelClickArg.name);
        Debug.Log("Level  : " + levelIndex);
        Debug.Log("Open Level : " + (PlayerPrefs.GetInt("OpenLevel") + 1));
        // Allows every completed level plus the next one. With OpenLevel at 3, levels 1 to 4
        // start, while a tap on level 5 is ignored.
        if (levelIndex <= PlayerPrefs.GetInt("OpenLevel") + 1)
        {
            StartCoroutine(SlideOutLevelMenu(levelIndex));
        }
    }

    /// <summary>
    /// Flips the stored IsMusicOn flag, updating the button sprite and telling MusicController to
    /// stop or play. Only a stored 1 counts as on, so any other value switches music on.
    /// </summary>
    public void SoundOnOff()
    {
        if (PlayerPrefs.GetInt("IsMusicOn") == 1)
        {
            musicOnOff.image.sprite = musicButtonSprite[1];
            MusicController.instance.StopBgMusic();
            PlayerPrefs.SetInt("IsMusicOn", 0);
        }
        else
        {
            musicOnOff.image.sprite = musicButtonSprite[0];
            MusicController.instance.PlayBgMusic();
            PlayerPrefs.SetInt("IsMusicOn", 1);
        }
    }
    #endregion
    /// <summary>
    /// Builds an Android ACTION_SEND intent with plain text and starts it from Unity's current
    /// activity through the Java bridge, letting the system show its share chooser.
    /// </summary>
    public void ShareGame()
    {
        try
        {
                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
                intentObject.Call<AndroidJavaObject>("setType", "text/plain");
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "https://www.google.co.in");
                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
                currentActivity.Call("startActivity", intentObject);
        }
        catch (System.Exception e)
        {
            // Any exception thrown while building or starting the intent is caught here, and its
            // message is passed to ShowToast instead of reaching the caller.
            ShowToast.instance.ToAndroidClipBoard(e.Message);
        }
    }
}
