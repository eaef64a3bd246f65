/*
 * Drives the main menu scene. Awake finds the shared settings, leaderboard and gamepad components.
 * Start restores audio, the stored high-score tables and the selected mode, then builds the
 * options popups, the labels and the animated block title. GetLastPlayedStats reads the last
 * game's result from globalSettings, adds any mode bonus, inserts the score into that mode's
 * top-five table and saves the tables; when no game was played, it cycles the stored tables every
 * five seconds instead. UI callbacks change the mode, difficulty and options and write them back
 * to globalSettings, and StartGame fades the volume and loads the chosen mode's scene. A count of
 * positive games decides when the rate prompt appears, and its three buttons store the player's
 * answer.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class menuSelector : MonoBehaviour
{
    /// <summary>
    /// The negated value, 1500, is the z that HideAllGUI and AskUserToRateApp give hidden panels;
    /// panels being shown are put back at z 0.
    /// </summary>
    [System.NonSerialized]
    private static float panelOffscreenPos = -1500;
    [System.NonSerialized]
    private static int rateAppPlayedThreshold = 30;
	public GameObject guiPanel_Main;
	public GameObject guiPanel_Options;
	public GameObject guiPabel_OptionsContent;
	public GameObject guiPanel_Scores;
	public GameObject guiPanel_GameMode;
	public GameObject guiPanel_GameModeDesc;
	public GameObject guiPanel_GamePlayed;
	public GameObject guiPanel_Credits;
	public GameObject guiPanel_CreditsButton;
	public GameObject guiPanel_Gamepad;
    public GameObject guiPanel_RateButtons;
    public GameObject guiPanel_QuitButton;
	
	private globalSettings globSettings;
    private GameCenterSupport gameCenter;
	/// <summary>
	/// Index into the parallel mode arrays below; Start replaces this initial value with
	/// globalSettings.modeSelection.
	/// </summary>
	private int modeSelected = 1;
	private int modeMax;
	/// <summary>
	/// Mode index used in demo builds when no mode was chosen or the tutorial was last played;
	/// modeInDemo allows index 3.
	/// </summary>
	private int DEMO_MODE_LEVEL = 3;
	private bool isDemoBuild;
	/// <summary>
	/// modeName, modeInDemo, modeDescription, modeLevelName and gameCenterTable run in parallel and
	/// are indexed by modeSelected. The last entry, index 5, is the tutorial: its leaderboard entry
	/// is empty and its scores are never stored.
	/// </summary>
	private string[] modeName = new string[] {"Invasion","Downpour","Gauntlet","Countdown","King Of The Hill","Tutorial"};
    private bool[] modeInDemo = new bool[] {false,false,true,true,false,true};
	private string[] modeDescription = new string[] {"DESC_INVASION","DESC_DOWNPOUR","DESC_GAUNTLET","DESC_COUNTDOWN","DESC_KOTH","DESC_TUTORIAL"};
	private int difficultySelected = 1;
	private string[] difficultyDescription = new string[] {"Easy","Normal","Hard"};
	/// <summary>
	/// Scene names passed to Application.LoadLevel; GetLevelName also uses them as LanguageManager
	/// keys when the Latin font is off.
	/// </summary>
	private string[] modeLevelName = new string[] {"Invasion","Downpour","Gauntlet","Countdown","KingOfTheHill","Tutorial"};
	private bool[] modeClockReamingBonus = new bool[] {false,false,true,false,false};
	private string[] gameCenterTable = new string[] {"grp.LIVE_INVASION","grp.LIVE_DOWNPOUR","grp.LIVE_GAUNTLET","grp.LIVE_COUNTDOWN","grp.LIVE_KOTH",string.Empty};
	
	private string gameOverString1;
	private string gameOverString2;
	/// <summary>
	/// Each table is indexed [mode, slot], with slot 0 the highest. The three int tables are
	/// shifted together, so a row's score, kills and bonus stay matched.
	/// </summary>
	private int[,] scoreTable;
	private int[,] bonusTable;
	private int[,] destroyedTable;
	private string[,] nameTable;
	private int numHighScores = 5;
	private int scoreModeDisplayed;
	/// <summary>
	/// Stored keys join the prefix, the slot and the mode, so slot 2 of mode 3 is kept under
	/// "prefsScore2-3", "prefsBonus2-3" and "prefsDestroyed2-3".
	/// </summary>
	private String prefKeyScore = "prefsScore";
	private String prefKeyBonus = "prefsBonus";
	private String prefKeyDestroyed = "prefsDestroyed";
	private bool gameplayed;
	private bool previousWin;
	/// <summary>
	/// Slot the last score earns, where 99 means it beat no slot.
	/// </summary>
	private int playerScoreInTable;
	private int qualitySetting;
	private string[] qualityNames;
	/// <summary>
	/// Quality level picked in the options popup but not yet applied, or -1 when nothing is
	/// pending.
	/// </summary>
	private int newQualitySetting = -1;
	/// <summary>
	/// Level read when the options panel opens, so OptionPanelDone applies a new level only when it
	/// differs from this one.
	/// </summary>
	private int currentQualitySetting;
	
	private string[] qualityDescription = new string[] {"Minimum effects","Extra detail effects enabled","Transparent effects enabled","Dynamic light sources enabled","Anti alaising enabled"};
	private int musicSetting;
	private String[] musicSelectionNames = new String[] {"On","Off"};
	private int cameraSetting;
	private String[] cameraSelectionNames = new String[] {"Off","Low","High"};
	
	public AudioSource buttonSelectSnd;
	public AudioSource gameStartSnd;
	
	private bool askUserToRate;
	
	private gamepadManager gamepad;

	/// <summary>
	/// Each array is one row of the block title, with 49 entries to match titleLineLength; a 1
	/// places a cube in that column and a 0 leaves a gap. InitTitleObjects gives the five rows z
	/// depths from -600 to -620 in steps of 5.
	/// </summary>
	private int[] cube1 = new int[] {
	1,1,1,0,1,0,1,0,1,1,0,0,1,1,1,0,0,0,1,1,0,0,1,1,1,0,1,1,1,0,1,1,1,0,1,1,1,0,1,1,0,0,1,1,1,0,1,1,1
	};
	private int[] cube2 = new int[] {
	1,0,0,0,1,0,1,0,1,0,1,0,1,0,0,0,0,0,1,0,1,0,1,0,0,0,1,0,0,0,1,0,0,0,1,0,1,0,1,0,1,0,1,0,0,0,1,0,1
	};
	private int[] cube3 = new int[] {
	1,0,0,0,1,0,1,0,1,1,0,0,1,1,1,0,0,0,1,0,1,0,1,1,1,0,1,1,1,0,1,1,1,0,1,0,1,0,1,0,1,0,1,1,1,0,1,1,0
	};
	private int[] cube4 = new int[] {
	1,0,0,0,1,0,1,0,1,0,1,0,1,0,0,0,0,0,1,0,1,0,1,0,0,0,1,0,0,0,1,0,0,0,1,0,1,0,1,0,1,0,1,0,0,0,1,0,1
	};
	private int[] cube5 = new int[] {
	1,1,1,0,1,1,1,0,1,1,0,0,1,1,1,0,0,0,1,1,0,0,1,1,1,0,1,0,0,0,1,1,1,0,1,0,1,0,1,1,0,0,1,1,1,0,1,0,1
	};
	/// <summary>
	/// Filled only up to totalCubes; cubeFinalPos holds each cube's resting position at the same
	/// index.
	/// </summary>
	private Transform[] cubeObjects;
	private Vector3[] cubeFinalPos;
	private int titleLineLength = 49;
	public Transform titleCubePrefab;
	/// <summary>
	/// Set to 225 units per second toward negative x. Cubes spawn 400 units right of their resting
	/// x, so each slides for about 1.8 seconds.
	/// </summary>
	private Vector3 cubeMovementSpeed;
	private float titleLeftPos = 220;
	private int totalCubes;
	private bool titleAnimFinished;
	private float cubeSpacing = 4;
    /// <summary>
    /// Number of cubes, counted from index 0, that Update moves. It grows by one every third frame,
    /// so cubes set off one after another.
    /// </summary>
    private int maxToMove;
    private int frameCount;
	
	public UILabel gLabel_modeTitle;
	public UILabel gLabel_modeDescription;
	public UILabel gLabel_Title1;
	public UILabel gLabel_Title2;
	public UILabel gLabel_TitleGameMode;
	public UILabel[] gLabel_Scores;
	public UILabel[] gLabel_Kills;
	public UILabel[] gLabel_Bonus;
	
	public UISlider gSlider_Volume;
	public UIPopupList gPop_CamerShake;
	public UIPopupList gPop_Music;
	public UIPopupList gPop_Quality;
	public UILabel gLabel_Quality;
	public UILabel gLabel_Camera;
	public UILabel gLabel_Music;
	public UILabel gLabel_Volume;
	public UILabel gLabel_OpsDone;
	public UILabel gLabel_OpsCredits;
	public UILabel gLabel_OpsGamepad;
	public UILabel gLabel_GamePadDone;
	public UILabel gLabel_CreditDone;
	public UILabel gLabel_MainStart;
	public UILabel gLabel_MainOptions;
	public UILabel gLabel_ScorePanScore;
	public UILabel gLabel_ScorePanKills;
	public UILabel gLabel_ScorePanBonus;
	public UILabel gLabel_PlayedDone;
	public UILabel gLabel_Prev;
	public UILabel gLabel_Next;
	public UILabel gLabel_Easy;
	public UILabel gLabel_Normal;
	public UILabel gLabel_Hard;
	public UILabel gLabel_Movement;
	public UILabel gLabel_Firing;
	public UILabel gLabel_MoveDesc;
	public UILabel gLabel_FireDesc;
	public UILabel gLabel_GamepadTitle;
	
	public GameObject gButton_GameCenter;
	public GameObject gButton_GameCenterPlayed;
	public GameObject gButton_Gamepad;
	public GameObject gButton_Rescan;
	public GameObject gButton_Easy;
	public GameObject gButton_Norm;
	public GameObject gButton_Hard;
	public UILabel gLabel_Demo;
	public GameObject gButton_BuyGame;
	
	
	/// 
	/// Awake is called when the script instance is being loaded.
	/// 
	public void Awake()
	{
		// The tables hold one row per mode, tutorial included, though LoadScores and SaveScores
		// touch only the first five rows; the literal 5 matches numHighScores.
		scoreTable = new int[modeName.Length,5];
		bonusTable = new int[modeName.Length,5];
		destroyedTable = new int[modeName.Length,5];
		nameTable = new string[modeName.Length,5];
		gameCenter = ((GameCenterSupport)FindObjectOfType(typeof(GameCenterSupport))).GetComponent<GameCenterSupport>();
		globSettings = ((globalSettings)FindObjectOfType(typeof(globalSettings))).GetComponent<globalSettings>();
		// gamepadManager is taken from the GameObject that carries globalSettings rather than
		// searched for on its own.
		gamepad = ((globalSettings)FindObjectOfType(typeof(globalSettings))).GetComponent<gamepadManager>();
	}

    /// 
    /// Start is called just before any of the
    /// Update methods is called the first time.
    /// 
    public void Start()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
        // Volume is restored before the music starts, so playback begins at the saved level.
        AudioListener.volume = globSettings.GetVolumeLevel();
        isDemoBuild = globSettings.GAME_DEMO;
        if (globSettings.GetMusicEnabled())
        {
            // musicSetting follows the popup order: 0 is on and 1 is off.
            musicSetting = 0;
            PlayMusic();
        }
        else
        {
            musicSetting = 1;
        }
        // Scores must be loaded before GetLastPlayedStats below, which inserts the last game's
        // score into these tables and saves them.
        LoadScores();
        modeSelected = globSettings.modeSelection;
        // -1 means no mode has been chosen. Full builds then pick a random index from 0 to 3,
        // because the int overload of Random.Range excludes its upper bound of 4.
        if (modeSelected == -1)
        {
            if (isDemoBuild)
            {
                modeSelected = DEMO_MODE_LEVEL;
            }
            else
            {
                modeSelected = UnityEngine.Random.Range(0,modeName.Length - 2);
            }
        }
        qualitySetting = globSettings.GetQualityLevel();
        if (qualitySetting < 0)
        {
            qualitySetting = 0;
        }
        qualityNames = QualitySettings.names;
        // modeMax counts all six modes, so the mode selector can reach the tutorial while the
        // score cycle stops one short of it.
        modeMax = modeLevelName.Length;
        SetOptionsPanelValues();
        SetLocalisedLabels();
        // Runs after the tables, labels and mode are set, because it uses modeSelected to post and
        // file the last score.
        GetLastPlayedStats();
        InitTitleObjects();
        // This check comes after GetLastPlayedStats, so the last game's stats are filed under the
        // previous mode before a first run switches the selector to the tutorial at index 5.
        if (globSettings.IsFirstRun())
        {
            modeSelected = modeName.Length - 1;
            globSettings.prefFirstRun = false;
        }
        else if (modeSelected == modeName.Length - 1)
        {
            //if its the tutorial mode, pick something else.
            modeSelected = UnityEngine.Random.Range(0,modeName.Length - 2);
            if (isDemoBuild)
            {
                modeSelected = DEMO_MODE_LEVEL;
            }
        }
	}
	
	/// <summary>
	/// Builds the two result lines for the played-game panel and files the score; when no game was
	/// played, it shows the cycling tables instead. It also starts either the explosion or the ship
	/// effect in menuRollingEnemies, and it ends by starting a background gamepad scan unless the
	/// device check in globSettings returns true.
	/// </summary>
	public new void GetLastPlayedStats()
	{
		bool posItUp = true;
		int i;
		bool isNewHighScore = false;
		previousWin = globSettings.previousWin;
		gameplayed = globSettings.gameplayed;
		// posItUp is always true, so this simply tests whether a game was played.
		if (gameplayed == posItUp)
		{
			int lastScore = globSettings.lastScore;
            int gameClock = globSettings.gameClock;
            int bonus = globSettings.gameHighestBonus;
            int destroyed = globSettings.gameTargetsDestroyed;
            bool wasCountFlag = globSettings.gameCountdownMode;
            // Exceptions from posting are swallowed, so a leaderboard failure cannot stop the
            // score being filed. The posted score is taken before any mode bonus is added below.
            try
			{
                if (gameCenter != null)
				    gameCenter.PostScore(lastScore,gameCenterTable[modeSelected]);
			}
			catch (Exception){}
			int tempScore;
			int tempBonus;
			int tempDestroyed;
			// 99 lies above every slot index and stays only if no slot is beaten.
			playerScoreInTable = 99;
			switch (modeSelected)
			{
			// Mode 2 (Gauntlet) pays for time left on a win. On Normal (difficultySelection 1)
			// with 20 seconds left, 1000 * 2 * 20 = 40000 is added.
			case 2:
				if (previousWin && gameClock != 0)
				{
					int timeBonus = 1000 * (globSettings.difficultySelection + 1) * gameClock;
					gameOverString2 = LanguageManager.GetText("GAME_timeremain") + ": " + gameClock + "s = " + timeBonus;
					lastScore += timeBonus;
				}
				else
				{
					gameOverString2 = LanguageManager.GetText("GAME_maxbonus") + ": " + bonus + " " + LanguageManager.GetText("GAME_kills") + ": " + destroyed;
				}
	
				break;
			// Mode 3 (Countdown) adds max bonus times kills on a win; for example, bonus 5 and 40
			// kills add 200.
			case 3:
				if (previousWin == true)
				{
					int survivalBonus = (bonus*destroyed);
					gameOverString2 = LanguageManager.GetText("GAME_survival") + " = " + survivalBonus;
					lastScore += survivalBonus;
				}
				else
				{
					gameOverString2 = LanguageManager.GetText("GAME_maxbonus") + ": " + bonus + " " + LanguageManager.GetText("GAME_kills") + ": " + destroyed;
				}
				break;
			default:
				gameOverString2 = LanguageManager.GetText("GAME_maxbonus") + ": " + bonus + " " + LanguageManager.GetText("GAME_kills") + ": " + destroyed;
				break;
			}
			gameOverString1 = LanguageManager.GetText("GAME_finalscore") + ": " + lastScore;
			// A score of 0 or less leaves playerScoreInTable at 99, so it never produces a
			// high-score message.
			if (lastScore > 0)
			{
				
				// The scan runs from the bottom slot upward and keeps overwriting, so it ends on
				// the highest slot the score beats. Against 500,300,100,0,0 a score of 300 gives
				// slot 2, where the insertion below puts it.
				for (i=numHighScores-1;i>=0;i--)
				{
					if (lastScore > scoreTable[modeSelected,i])
					{
						playerScoreInTable = i;
					}
				}
			}
			
			// All three message branches start the explosions and mark the game as positive, which
			// feeds the rate-prompt count. A loss that earns no slot gets the ships instead.
			if (playerScoreInTable < 99 && previousWin == true)
			{
				gameOverString1 = LanguageManager.GetText("GAME_clearedhigh") + " " + lastScore;
				menuRollingEnemies.StartExplosions();
                isNewHighScore = true;
			}
			else if (playerScoreInTable < 99)
			{
				gameOverString1 = LanguageManager.GetText("GAME_highscore") + " " + lastScore;
				menuRollingEnemies.StartExplosions();
                isNewHighScore = true;
			}
			else if (previousWin == true)
			{
				gameOverString1 = LanguageManager.GetText("GAME_levelclear") + " " + lastScore;
				menuRollingEnemies.StartExplosions();
                isNewHighScore = true;
			}
			else menuRollingEnemies.StartShips();
			
			// Inserts by swapping: the new row takes the first slot it beats and each displaced
			// row carries on down. With 500,300,100,0,0 and a score of 300, slot 2 becomes 300,
			// the 100 moves to slot 3, and the 0 pushed out of slot 3 is dropped because it does
			// not beat slot 4. The result is 500,300,300,100,0.
			for (i=0;i<numHighScores;i++)
			{
				// A strict greater-than here places a tie below the existing equal score, as the
				// placement scan above does.
				if (lastScore > scoreTable[modeSelected,i])
				{
					tempScore = scoreTable[modeSelected,i];
					scoreTable[modeSelected,i] = lastScore;
					lastScore = tempScore;
					tempBonus = bonusTable[modeSelected,i];
					bonusTable[modeSelected,i] = bonus;
					bonus = tempBonus;
					tempDestroyed = destroyedTable[modeSelected,i];
					destroyedTable[modeSelected,i] = destroyed;
					destroyed = tempDestroyed;
				}

			}
			
			SaveScores();
			
			ShowHighScoreAfterGame(isNewHighScore);
		}
		else
		{
			
			// With no game played, the second line shows only the mode name, and the main menu and
			// the cycling score tables are shown.
			gameOverString2 = GetLevelName(modeSelected);
			menuRollingEnemies.StartShips();
			
			ResetGUI();
			ShowLoopingScores();
		}
        //dont need to check for gamepads on this tablet, no support for it.
        if (!globSettings.IsXperiaDevice())
            gamepad.DoBackgroundScan();
	}
	
	/// <summary>
	/// Writes only modes 0 to 4, so the tutorial row is never stored; keys follow the prefix, slot,
	/// dash, mode pattern.
	/// </summary>
	private void SaveScores()
	{
		int scoreloop;
		int levelloop;
		for (levelloop=0;levelloop<modeName.Length - 1;levelloop++)
		{
			for (scoreloop=0;scoreloop<numHighScores;scoreloop++)
			{
            	PlayerPrefs.SetInt(prefKeyScore + scoreloop + "-" + levelloop,scoreTable[levelloop,scoreloop]);
				PlayerPrefs.SetInt(prefKeyBonus + scoreloop + "-" + levelloop,bonusTable[levelloop,scoreloop]);
				PlayerPrefs.SetInt(prefKeyDestroyed + scoreloop + "-" + levelloop,destroyedTable[levelloop,scoreloop]);
			}
		}
	}
	
	/// <summary>
	/// A missing key reads as 0, so a fresh install starts with all-zero tables.
	/// </summary>
	private void LoadScores()
	{
		int scoreloop;
		int levelloop;
		for (levelloop=0;levelloop<modeName.Length - 1;levelloop++)
		{
			for (scoreloop=0;scoreloop<numHighScores;scoreloop++)
			{
				scoreTable[levelloop,scoreloop] = PlayerPrefs.GetInt(prefKeyScore + scoreloop + "-" + levelloop,0);
				bonusTable[levelloop,scoreloop] = PlayerPrefs.GetInt(prefKeyBonus + scoreloop + "-" + levelloop,0);
				destroyedTable[levelloop,scoreloop] = PlayerPrefs.GetInt(prefKeyDestroyed + scoreloop + "-" + levelloop,0);
			}
		}
	}
	
    /// <summary>
    /// Uses the AudioSource on this GameObject; the isPlaying checks stop a repeated call from
    /// restarting the track.
    /// </summary>
    public new void PlayMusic()
    {
        if (!audio.isPlaying) audio.Play();
    }

    public new void StopMusic()
    {
        if (audio.isPlaying) audio.Stop();
    }	
	
	public new void InitTitleObjects()
	{
		cubeMovementSpeed = Vector3.left * 225;
		cubeObjects = new Transform[titleLineLength*5];
		cubeFinalPos = new Vector3[titleLineLength*5];
		int cubeCount = 0;
		// Each column i sets up to five cubes at x = 220 + 4i; for i = 10 the resting x is 260 and
		// the cube spawns at 660.
		for (int i=0;i<titleLineLength;i++)
		{
			// The final position is written into the next free slot before the check, and
			// cubeCount advances only when a cube is created. A 0 therefore lets the next row
			// reuse that slot, keeping both arrays packed from index 0 to totalCubes - 1.
			cubeFinalPos[cubeCount] = new Vector3(titleLeftPos+(i*cubeSpacing),20,-600);
			if (cube1[i] == 1)
				cubeObjects[cubeCount] = (Transform)Instantiate(titleCubePrefab,cubeFinalPos[cubeCount++] + new Vector3(400,0,0),transform.rotation);
			cubeFinalPos[cubeCount] = new Vector3(titleLeftPos+(i*cubeSpacing),20,-605);
			if (cube2[i] == 1)
				cubeObjects[cubeCount] = (Transform)Instantiate(titleCubePrefab,cubeFinalPos[cubeCount++] + new Vector3(400,0,0),transform.rotation);
			cubeFinalPos[cubeCount] = new Vector3(titleLeftPos+(i*cubeSpacing),20,-610);
			if (cube3[i] == 1)
				cubeObjects[cubeCount] = (Transform)Instantiate(titleCubePrefab,cubeFinalPos[cubeCount++] + new Vector3(400,0,0),transform.rotation);
			cubeFinalPos[cubeCount] = new Vector3(titleLeftPos+(i*cubeSpacing),20,-615);
			if (cube4[i] == 1)
				cubeObjects[cubeCount] = (Transform)Instantiate(titleCubePrefab,cubeFinalPos[cubeCount++] + new Vector3(400,0,0),transform.rotation);
			cubeFinalPos[cubeCount] = new Vector3(titleLeftPos+(i*cubeSpacing),20,-620);
			if (cube5[i] == 1)
				cubeObjects[cubeCount] = (Transform)Instantiate(titleCubePrefab,cubeFinalPos[cubeCount++] + new Vector3(400,0,0),transform.rotation);
		}
		totalCubes = cubeCount;
		titleAnimFinished = false;
	}
	
	public new void Update()
	{
        if (!titleAnimFinished)
        {
            // Cubes still right of their resting x slide left, and a cube that overshoots is
            // snapped back onto it. The animation is marked done only once the last cube sits
            // exactly on its resting x.
            for (int cubeCount = 0; cubeCount < maxToMove; cubeCount++)
            {
                if (cubeObjects[cubeCount].transform.position.x > cubeFinalPos[cubeCount].x)
                    cubeObjects[cubeCount].Translate(cubeMovementSpeed * Time.deltaTime);
                else if (cubeObjects[cubeCount].transform.position.x < cubeFinalPos[cubeCount].x)
                {
                    float off = cubeFinalPos[cubeCount].x;
                    Vector3 move = cubeObjects[cubeCount].transform.position;
                    move.x = off;
                    cubeObjects[cubeCount].transform.position = move;
                }
                else if (cubeCount == totalCubes-1)
                    titleAnimFinished = true;
            }
            // maxToMove starts at 0, so a title of 100 cubes takes 300 frames before every cube is
            // moving.
            if (maxToMove != totalCubes)
            {
                frameCount++;
                if (frameCount == 3)
                {
                    maxToMove++;
                    frameCount = 0;
                }
            }
        }
		// Escape or Home quits from any menu state.
		if (Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Home))
		{
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Snaps every cube to its resting place and stops the animation in Update; StartGame calls
	/// this so the title is whole before the scene changes.
	/// </summary>
	public new void CompleteCubeTitles()
	{
		if (!titleAnimFinished)
		{
			titleAnimFinished = true;
			for (int cubeCount = 0; cubeCount < totalCubes; cubeCount++)
			{
				cubeObjects[cubeCount].position = cubeFinalPos[cubeCount];
			}
		}
	}
	
	/// <summary>
	/// Parks every cube at the spawn offset, 400 units right of its resting x, and stops the
	/// animation until StartCubeTitles runs.
	/// </summary>
	public new void RemoveCubeTitles()
	{
		titleAnimFinished = true;
		for (int cubeCount = 0; cubeCount < totalCubes; cubeCount++)
		{
			cubeObjects[cubeCount].position = cubeFinalPos[cubeCount] + new Vector3(400,0,0);
		}
	}
	
	/// <summary>
	/// Lets all cubes move at once rather than one every third frame, so the title slides back in
	/// together.
	/// </summary>
	public new void StartCubeTitles()
	{
        maxToMove = totalCubes;
		titleAnimFinished = false;
	}		
	
	/// <summary>
	/// Hides every panel, then brings the main panel back to z 0 along with the scores panel and
	/// refreshes the main buttons.
	/// </summary>
	private void ResetGUI()
	{
		HideAllGUI();
		float mainOffscreenPosChange = 0;
		Vector3 mainPos = guiPanel_Main.transform.position;
		mainPos.z = mainOffscreenPosChange;
		guiPanel_Main.transform.position = mainPos;
		guiPanel_Main.active = true;
		guiPanel_Scores.active = true;
		SetMainButtons();
	}
	
	/// <summary>
	/// Each panel is both deactivated and moved to z 1500, the negated panelOffscreenPos.
	/// </summary>
	private void HideAllGUI()
	{
		guiPanel_Main.active = false;
		float mainOffscreenPosChange = -menuSelector.panelOffscreenPos;
		Vector3 mainPos = guiPanel_Main.transform.position;
		mainPos.z = mainOffscreenPosChange;
		guiPanel_Main.transform.position = mainPos;
		guiPanel_Scores.active = false;
		
		guiPanel_Options.active = false;
		float optionsOffscreenPosChange = -menuSelector.panelOffscreenPos;
		Vector3 optionsPos = guiPanel_Options.transform.position;
		optionsPos.z = optionsOffscreenPosChange;
		guiPanel_Options.transform.position = optionsPos;
		
		guiPabel_OptionsContent.active = false;
		float optionsContentOffscreenPosChange = -menuSelector.panelOffscreenPos;
		Vector3 optionsContentPos = guiPabel_OptionsContent.transform.position;
		optionsContentPos.z = optionsContentOffscreenPosChange;
		guiPabel_OptionsContent.transform.position = optionsContentPos;
		
		guiPanel_GameMode.active = false;
		float gameModeOffscreenPosChange = -menuSelector.panelOffscreenPos;
		Vector3 gameModePos = guiPanel_GameMode.transform.position;
		gameModePos.z = gameModeOffscreenPosChange;
		guiPanel_GameMode.transform.position = gameModePos;
		
		guiPanel_GameModeDesc.active = false;
		float gameModeDescOffscreenPosChange = -menuSelector.panelOffscreenPos;
		Vector3 gameModeDescPos = guiPanel_GameModeDesc.transform.position;
		gameModeDescPos.z = gameModeDescOffscreenPosChange;
		guiPanel_GameModeDesc.transform.position = gameModeDescPos;
		
		guiPanel_GamePlayed.active = false;
		float gamePlayedOffscreenPosChange = -menuSelector.panelOffscreenPos;
		Vector3 gamePlayedPos = guiPanel_GamePlayed.transform.position;
		gamePlayedPos.z = gamePlayedOffscreenPosChange;
		guiPanel_GamePlayed.transform.position = gamePlayedPos;
		
		guiPanel_CreditsButton.active = false;
		float creditButtonOffscreenPosChange = -menuSelector.panelOffscreenPos;
		Vector3 creditButtonPos = guiPanel_CreditsButton.transform.position;
		creditButtonPos.z = creditButtonOffscreenPosChange;
		guiPanel_CreditsButton.transform.position = creditButtonPos;
		
		guiPanel_Credits.active = false;
		float creditOffscreenPosChange = -menuSelector.panelOffscreenPos;
		Vector3 creditPos = guiPanel_Credits.transform.position;
		creditPos.z = creditOffscreenPosChange;
		guiPanel_Credits.transform.position = creditPos;
		
		guiPanel_Gamepad.active = false;
		float gamepadOffscreenPosChange = -menuSelector.panelOffscreenPos;
		Vector3 gamepadPos = guiPanel_Gamepad.transform.position;
		gamepadPos.z = gamepadOffscreenPosChange;
		guiPanel_Gamepad.transform.position = gamepadPos;

        guiPanel_RateButtons.active = false;
        float rateButtonsOffscreenPosChange = -menuSelector.panelOffscreenPos;
        Vector3 rateButtonsPos = guiPanel_RateButtons.transform.position;
        rateButtonsPos.z = rateButtonsOffscreenPosChange;
        guiPanel_RateButtons.transform.position = rateButtonsPos;  
            
        // The quit button is only shown for an SOLRONIA_BUILD that does not use the Latin font.
        if (!globSettings.useLatinFont && globSettings.SOLRONIA_BUILD)
            guiPanel_QuitButton.SetActiveRecursively(true);
        else guiPanel_QuitButton.SetActiveRecursively(false);
	}

    public IEnumerator StartGame()
    {
        gamepad.StopBackgroundScan();
        // A sleep timeout of -1 is Unity's SleepTimeout.NeverSleep value, which keeps the screen
        // on while a gamepad is in use.
        if (gamepad.GamepadEnabled())
            Screen.sleepTimeout = -1;
        
        CompleteCubeTitles();
        menuRollingEnemies.StopShips();
        // Mode and difficulty are handed to globalSettings before the load, so the next scene can
        // read them.
        globSettings.modeSelection = modeSelected;
        globSettings.difficultySelection = difficultySelected;
        float vol = globSettings.GetVolumeLevel();
        float volRamp = vol / 10;
        // Ten steps of 0.1 seconds each. Each step sets the volume before lowering it, so from 1.0
        // the steps run 1.0, 0.9 down to 0.1, and the level loads about one second after the call.
        for (int i=0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.1f);
            AudioListener.volume = vol;
            vol-=volRamp;
        }
        Application.LoadLevel(modeLevelName[modeSelected]);
    }
	
	/// <summary>
	/// Appends the popup items and selects the current settings; only Start calls it here.
	/// </summary>
	private void SetOptionsPanelValues()
	{
		gSlider_Volume.sliderValue = globSettings.GetVolumeLevel();
		gPop_CamerShake.items.Add(LanguageManager.GetText("GUI_off"));
        gPop_CamerShake.items.Add(LanguageManager.GetText("GUI_low"));
        gPop_CamerShake.items.Add(LanguageManager.GetText("GUI_high"));
		gPop_Music.items.Add(LanguageManager.GetText("GUI_on"));
        gPop_Music.items.Add(LanguageManager.GetText("GUI_off"));
		// The quality items are listed from ultra to low, while stored levels run the other way: 0
		// is low and 4 is ultra.
		gPop_Quality.items.Add(LanguageManager.GetText("GUI_ultra"));
        gPop_Quality.items.Add(LanguageManager.GetText("GUI_high"));
        gPop_Quality.items.Add(LanguageManager.GetText("GUI_normal"));
        gPop_Quality.items.Add(LanguageManager.GetText("GUI_medium"));
        gPop_Quality.items.Add(LanguageManager.GetText("GUI_low"));
		if (globSettings.GetMusicEnabled() == false)	
            gPop_Music.selection = LanguageManager.GetText("GUI_off");
		else
            gPop_Music.selection = LanguageManager.GetText("GUI_on");
		// A camera shake value above 2 shows as high, and a quality value outside 0 to 4 shows as
		// normal.
		int cam = globSettings.GetCameraShake();
		if (cam == 0)
		    gPop_CamerShake.selection = LanguageManager.GetText("GUI_off");
		else if (cam == 1)
			gPop_CamerShake.selection = LanguageManager.GetText("GUI_low");
        else if (cam == 2)
			gPop_CamerShake.selection = LanguageManager.GetText("GUI_high");
		else
			gPop_CamerShake.selection = LanguageManager.GetText("GUI_high");
		int qua = globSettings.GetQualityLevel();
		if (qua == 0) 
            gPop_Quality.selection = LanguageManager.GetText("GUI_low");
		else if (qua == 1) 
            gPop_Quality.selection = LanguageManager.GetText("GUI_medium");
        else if (qua == 2) 
            gPop_Quality.selection = LanguageManager.GetText("GUI_normal");
		else if (qua == 3) 
            gPop_Quality.selection = LanguageManager.GetText("GUI_high");
        else if (qua == 4) 
            gPop_Quality.selection = LanguageManager.GetText("GUI_ultra");
        else 
            gPop_Quality.selection = LanguageManager.GetText("GUI_normal");
	}
	
	/// <summary>
	/// Fills the fixed labels from LanguageManager keys; UpdateModeText sets the mode title and
	/// description separately.
	/// </summary>
	private void SetLocalisedLabels()
	{
		gLabel_Quality.text = LanguageManager.GetText("GUI_quality");
		gLabel_Camera.text = LanguageManager.GetText("GUI_camerashake");
		gLabel_Music.text = LanguageManager.GetText("GUI_music");
		gLabel_Volume.text = LanguageManager.GetText("GUI_volume");
		gLabel_OpsDone.text = LanguageManager.GetText("GUI_done");
        gLabel_OpsCredits.text = LanguageManager.GetText("GUI_credits");
        gLabel_OpsGamepad.text = LanguageManager.GetText("GUI_gamepad_but");
		gLabel_GamePadDone.text = LanguageManager.GetText("GUI_done");
		gLabel_CreditDone.text = LanguageManager.GetText("GUI_done");
		gLabel_MainStart.text = LanguageManager.GetText("GUI_Start");
        gLabel_MainOptions.text = LanguageManager.GetText("GUI_Options");
		gLabel_ScorePanScore.text = LanguageManager.GetText("GUI_score");
        gLabel_ScorePanKills.text = LanguageManager.GetText("GUI_kills");
        gLabel_ScorePanBonus.text = LanguageManager.GetText("GUI_bonus");
		gLabel_PlayedDone.text = LanguageManager.GetText("GUI_done");
		gLabel_Prev.text = LanguageManager.GetText("GUI_prev");
		gLabel_Next.text = LanguageManager.GetText("GUI_next");
		gLabel_Easy.text = LanguageManager.GetText("GUI_easy");
		gLabel_Normal.text = LanguageManager.GetText("GUI_normal");
		gLabel_Hard.text = LanguageManager.GetText("GUI_hard");
        gLabel_Movement.text = LanguageManager.GetText("GUI_movement");
        gLabel_Firing.text = LanguageManager.GetText("GUI_firing");
	}
	
	/// <summary>
	/// Gates the option callbacks below, so changes reported while the options panel is closed are
	/// ignored.
	/// </summary>
	private bool optionPanelActive = false;
	/// <summary>
	/// Opens the options panel. It shows the gamepad button unless the device check returns true,
	/// stops the background gamepad scan, and records the current quality level for
	/// OptionPanelDone.
	/// </summary>
	public new void OptionPanelActive()
	{
		optionPanelActive = true;
		guiPabel_OptionsContent.SetActiveRecursively(true);
		if (!globSettings.IsXperiaDevice())
			gButton_Gamepad.SetActiveRecursively(true);
		else 
			gButton_Gamepad.SetActiveRecursively(false);
		gamepad.StopBackgroundScan();
        if (globSettings.SOLRONIA_BUILD)
            gButton_Rescan.SetActiveRecursively(false);		
		newQualitySetting = -1;
		currentQualitySetting = globSettings.GetQualityLevel();
		gPop_Quality.gameObject.SetActiveRecursively(true);
        gLabel_Quality.gameObject.active = true;
	}

	/// <summary>
	/// Applies a pending quality level only when it differs from the level read on opening, then
	/// saves all settings through globalSettings.SavePrefs.
	/// </summary>
	public new void OptionPanelDone()
	{
		optionPanelActive = false;
		
		if (newQualitySetting != -1 && currentQualitySetting != newQualitySetting)
		{
			globSettings.SetQualityLevel(newQualitySetting);
			newQualitySetting = -1;
		}

        globSettings.SavePrefs();
        SetMainButtons();
	}
	
	/// <summary>
	/// The slider takes effect at once; AudioListener.volume is read back from globSettings rather
	/// than set straight from sliderValue.
	/// </summary>
	public new void OnVolumeSliderChange(float sliderValue)
	{
		if (!optionPanelActive) return;
		globSettings.SetVolumeLevel(sliderValue);
		AudioListener.volume = globSettings.GetVolumeLevel();
	}
	
	/// <summary>
	/// The value is compared against the popup items' text from LanguageManager.
	/// </summary>
	public new void OnMusicSelectorChange(string selected)
	{
		// Any text other than the "GUI_on" string turns the music off.
		if (!optionPanelActive) return;
		if (selected.Equals(LanguageManager.GetText("GUI_on")))
		{
			if (globSettings != null)
				globSettings.SetMusicEnabled(true);
			PlayMusic();
		}
		else
		{
			if (globSettings != null)
				globSettings.SetMusicEnabled(false);
			StopMusic();
		}
	}
	
	/// <summary>
	/// Text that matches none of the three strings leaves the setting unchanged.
	/// </summary>
	public new void OnCameraShakeChange(string selected)
	{
		if (!optionPanelActive) return;
		if (selected.Equals(LanguageManager.GetText("GUI_high")))
		    globSettings.SetCameraShake(2);
		else if (selected.Equals(LanguageManager.GetText("GUI_low")))
			globSettings.SetCameraShake(1);
		else if (selected.Equals(LanguageManager.GetText("GUI_off")))
			globSettings.SetCameraShake(0);
	}
	
	/// <summary>
	/// Only records the level; OptionPanelDone or ChangeQuality applies it. The popup order runs
	/// opposite to the levels: ultra is 4 and low is 0.
	/// </summary>
	public new void OnQualityChange(string selected)
	{
		if (!optionPanelActive) return;
		if (selected.Equals(LanguageManager.GetText("GUI_ultra")))
			newQualitySetting = 4;
		else if (selected.Equals(LanguageManager.GetText("GUI_high")))
			newQualitySetting = 3;
        else if (selected.Equals(LanguageManager.GetText("GUI_normal")))
			newQualitySetting = 2;
		else if (selected.Equals(LanguageManager.GetText("GUI_medium")))
			newQualitySetting = 1;
		else if (selected.Equals(LanguageManager.GetText("GUI_low")))
			newQualitySetting = 0;
	}
	
	/// <summary>
	/// Coroutine that applies a pending quality level with a 0.2-second pause before and after,
	/// then clears it; it does nothing when no change is pending.
	/// </summary>
	public new IEnumerator ChangeQuality()
	{
		if (newQualitySetting != -1)
		{
			yield return new WaitForSeconds(0.2f);
			globSettings.SetQualityLevel(newQualitySetting);
			newQualitySetting = -1;
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Fills the movement and firing labels from gamepadManager. With no movement controller (-1),
	/// both labels are cleared and the firing controller is never checked. With a movement
	/// controller but no firing one, the firing label shows the movement controller's name followed
	/// by the "GUI_buttonAB" text.
	/// </summary>
	public new void UpdateGamepadDetails()
	{
        if (!globSettings.SOLRONIA_BUILD)
		    gButton_Rescan.SetActiveRecursively(true);
        else gButton_Rescan.SetActiveRecursively(false);
        gLabel_GamepadTitle.text = LanguageManager.GetText("GUI_gamepad_title");
		String labelText = null;
		int stickNum;
		int gamepadNum = gamepad.GetControllerMove();
		if (gamepadNum != -1)
		{
			labelText = gamepad.GetControllerNameMove() + "\n";
			stickNum = gamepad.GetStickMove();
			labelText = labelText + LanguageManager.GetText("GUI_joystick") + " " + stickNum;
		}
		else
		{
			labelText = String.Empty;
			gLabel_MoveDesc.text = labelText;
			gLabel_FireDesc.text = labelText;
			return;
		}
		
		gLabel_MoveDesc.text = labelText;
		gamepadNum = gamepad.GetControllerFire();
		if (gamepadNum != -1)
		{
			labelText = gamepad.GetControllerNameFire() + "\n";
			stickNum = gamepad.GetStickFire();
			labelText = labelText + LanguageManager.GetText("GUI_joystick") + " " + stickNum;
		}
		else
		{
			labelText = gamepad.GetControllerNameMove() + "\n" + LanguageManager.GetText("GUI_buttonAB");
		}
		gLabel_FireDesc.text = labelText;
	}
	
	/// <summary>
	/// Hides the rescan button and shows the scanning text in both labels, then passes this
	/// GameObject to gamepadManager.Rescan.
	/// </summary>
	public new void RescanGamepad()
	{
		gButton_Rescan.SetActiveRecursively(false);
		gLabel_MoveDesc.text = LanguageManager.GetText("GUI_scanning");
		gLabel_FireDesc.text = LanguageManager.GetText("GUI_scanning");
		gamepad.Rescan(gameObject);
	}
	
	/// <summary>
	/// Wraps over all six modes, tutorial included: Next goes from 5 to 0, and GameModePrev goes
	/// from 0 to 5.
	/// </summary>
	public new void GameModeNext()
	{
		modeSelected += 1;
		if (modeSelected == modeMax)
			modeSelected = 0;
		UpdateModeText();
	}
	
	public new void GameModePrev()
	{
		if (modeSelected == 0)
			modeSelected = modeMax-1;
		else modeSelected-= 1;
		UpdateModeText();
	}
	
	/// <summary>
	/// In demo builds, a mode whose modeInDemo entry is false loses its difficulty buttons and
	/// shows the demo label instead; with the current table only modes 2, 3 and 5 can be started.
	/// In full builds only the demo label is hidden.
	/// </summary>
	public new void UpdateModeText()
	{
		gLabel_modeTitle.text = GetLevelName(modeSelected);
		gLabel_modeDescription.text = LanguageManager.GetText(modeDescription[modeSelected]);
        if (isDemoBuild)
        {
            if (!modeInDemo[modeSelected])
            {
                gButton_Easy.SetActiveRecursively(false);
                gButton_Norm.SetActiveRecursively(false);
                gButton_Hard.SetActiveRecursively(false);
                gLabel_Demo.gameObject.active = true;
            }
            else
            {
                gButton_Easy.SetActiveRecursively(true);
                gButton_Norm.SetActiveRecursively(true);
                gButton_Hard.SetActiveRecursively(true);
                gLabel_Demo.gameObject.active = false;
            }
        }
        else gLabel_Demo.gameObject.active = false;
	}
	
	/// <summary>
	/// The three start methods differ only in the difficulty index (0 easy, 1 normal, 2 hard),
	/// which StartGame hands to globalSettings.
	/// </summary>
	public new void StartEasy()
	{
		difficultySelected = 0;
		StartCoroutine(StartGame());
	}
	
	public new void StartNormal()
	{
		difficultySelected = 1;
		StartCoroutine(StartGame());
	}
	
	public new void StartHard()
	{
		difficultySelected = 2;
		StartCoroutine(StartGame());
	}
	
	/// <summary>
	/// Shows the table for scoreModeDisplayed with both result lines blank; PlayedGameScorePanel
	/// instead shows modeSelected's table together with the result lines.
	/// </summary>
	private void UpdateScorePanel()
	{
		SetMainButtons();
		gLabel_TitleGameMode.text = GetLevelName(scoreModeDisplayed);
		gLabel_Title1.text = String.Empty;
		gLabel_Title2.text = String.Empty;
		for (int i=0; i<numHighScores; i++)
		{
			gLabel_Scores[i].text = scoreTable[scoreModeDisplayed,i].ToString();
            gLabel_Kills[i].text = destroyedTable[scoreModeDisplayed,i].ToString();
            gLabel_Bonus[i].text = bonusTable[scoreModeDisplayed, i].ToString();
		}
	}
	
	/// <summary>
	/// The leaderboard button needs a full build and a signed-in player. Demo builds always hide it
	/// and show the buy button.
	/// </summary>
	private void SetMainButtons()
	{
        if (!isDemoBuild && gameCenter.CheckLoggedIn())
            gButton_GameCenter.SetActiveRecursively(true);
        else gButton_GameCenter.SetActiveRecursively(false);
        if (isDemoBuild)
        {
            gButton_BuyGame.SetActiveRecursively(true);
            gButton_GameCenter.SetActiveRecursively(false);
        }
        else gButton_BuyGame.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Brings the played-game panel to z 0 with the two result lines and the freshly updated table
	/// for modeSelected. Its leaderboard button depends only on sign-in, not on the build type.
	/// </summary>
	private void PlayedGameScorePanel()
	{
		gLabel_Title1.text = gameOverString1;
		gLabel_Title2.text = gameOverString2;
		gLabel_TitleGameMode.text = String.Empty;
		guiPanel_GamePlayed.active = true;
		float panelOffscreenPosChange = 0;
		Vector3 gamePlayedPos = guiPanel_GamePlayed.transform.position;
		gamePlayedPos.z = panelOffscreenPosChange;
		guiPanel_GamePlayed.transform.position = gamePlayedPos;
		guiPanel_Scores.active = true;
        if (gameCenter.CheckLoggedIn())
            gButton_GameCenterPlayed.SetActiveRecursively(true);
        else gButton_GameCenterPlayed.SetActiveRecursively(false);        
		int i;
		for (i=0; i<numHighScores; i++)
		{
			gLabel_Scores[i].text = scoreTable[modeSelected,i].ToString();
            gLabel_Kills[i].text = destroyedTable[modeSelected,i].ToString();
            gLabel_Bonus[i].text = bonusTable[modeSelected, i].ToString();
		}
	}
	
	/// <summary>
	/// A pending rate prompt takes the place of the score cycle. The flag is cleared first, so the
	/// prompt is shown once.
	/// </summary>
	private void ShowLoopingScores()
	{
		menuRollingEnemies.StopExplosions();
		menuRollingEnemies.StartShips();
		if (askUserToRate)
		{
			askUserToRate = false;
			AskUserToRateApp();
		}
		else
		{
			UpdateScorePanel();
			StartCoroutine("CycleScorePanel");
		}
	}
	
	/// <summary>
	/// Runs until stopped, moving to the next mode every five seconds and wrapping at modeMax - 1,
	/// so it shows modes 0 to 4 and never the tutorial. It is started by name, so StopCoroutine
	/// with the same string can end it.
	/// </summary>
	IEnumerator CycleScorePanel()
	{
		for (;;)
		{
			yield return new WaitForSeconds(5);
			scoreModeDisplayed++;
			if (scoreModeDisplayed == modeMax-1)
				scoreModeDisplayed = 0;
			UpdateScorePanel();
		}
	}
	
	/// <summary>
	/// Counts positive games only when globalSettings.RATE_BUTTON is set. The prompt is queued once
	/// the count passes prefRateThreshold while prefRateApp is below 2, so answers of rate now (2)
	/// and never (3) stop it.
	/// </summary>
	private void ShowHighScoreAfterGame(bool positiveGame)
	{
		HideAllGUI();
		if (globSettings.RATE_BUTTON)
		{
			if (positiveGame)
			{
			    globSettings.prefPositiveGamesPlayed = globSettings.prefPositiveGamesPlayed + 1;
			    if (globSettings.prefPositiveGamesPlayed > globSettings.prefRateThreshold && globSettings.prefRateApp < 2)
				    askUserToRate = true;
			}
		}
		PlayedGameScorePanel();
	}
	
	public new void GameCenterPressed()
	{
		gameCenter.DisplayLeaderboards();
	}
	
	/// <summary>
	/// Opens the store page of the full game.
	/// </summary>
	public new void BuyGamePressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.garvinex.cubedefender");
    }
	
	/// <summary>
	/// Moves the main panel to z 1500 and fills the mode title and description labels with the rate
	/// question, then sends OnClick to guiHelper_ShowRate.
	/// </summary>
	private void AskUserToRateApp()
	{
		guiPanel_Main.active = false;
		float mainOffscreenPosChange = -menuSelector.panelOffscreenPos;
		Vector3 mainPos = guiPanel_Main.transform.position;
		mainPos.z = mainOffscreenPosChange;
		guiPanel_Main.transform.position = mainPos;
		gLabel_modeTitle.text = "Rate Game";
		gLabel_modeDescription.text = "If you like the game, would\n you take a moment to leave\n a rating on the store?";
		guiHelper_ShowRate.SendMessage("OnClick");
	}

	public GameObject guiHelper_RateDone;
	public GameObject guiHelper_ShowRate;
	/// <summary>
	/// Stores ask later (1) and raises the threshold by the default amount, so the prompt can
	/// return only after that many more positive games.
	/// </summary>
	public new void RateAskLater()
	{
		globSettings.prefRateApp = 1;
        globSettings.prefRateThreshold = globSettings.prefRateThreshold + globSettings.GetDefaultRateThreshold();
		CloseRatePanel();
	}
	
	/// <summary>
	/// A value of 3 blocks further prompts through the below-2 test in ShowHighScoreAfterGame.
	/// </summary>
	public new void RateDontAsk()
	{
		globSettings.prefRateApp = 3;
		CloseRatePanel();
	}
	
	/// <summary>
	/// A value of 2 also blocks further prompts; demo builds open a different store page from full
	/// builds.
	/// </summary>
	public new void RateNow()
	{
		globSettings.prefRateApp = 2;
		CloseRatePanel();
        if (!isDemoBuild)
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.garvinex.cubedefender");
        else Application.OpenURL("https://play.google.com/store/apps/details?id=com.garvinex.cubedefender.lite");
	}
	
	/// <summary>
	/// Saves the answer, sends OnClick to guiHelper_RateDone, then refreshes the main buttons.
	/// </summary>
	private void CloseRatePanel()
	{
		globSettings.SavePrefs();
		guiHelper_RateDone.SendMessage("OnClick");
		SetMainButtons();
	}

	public new void QuitGame()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// With the Latin font off, the name is looked up in LanguageManager using the scene name as
	/// the key; otherwise the English name from modeName is returned.
	/// </summary>
	private String GetLevelName(int levelNum)
	{
        if (!globSettings.useLatinFont)
            return LanguageManager.GetText(modeLevelName[levelNum]);
        else return modeName[levelNum];
	}
	
	public void Main() {}
}
