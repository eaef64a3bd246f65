/*
 * Keeps one object alive across level loads so menu choices and the last game's results survive
 * them. Awake reads eight prefs from PlayerPrefs with defaults, and the setters change only the
 * fields. Nothing is written until SavePrefs runs, which OnApplicationQuit does.
 * GlobalTargetManagerScript.EndGame fills the game result fields, and ResetLevelState clears them.
 */
using System;
using UnityEngine;

/// <summary>
/// Settings and results that outlive a level: the saved prefs, the build flags, the menu's choices
/// and the last game's results. Sits on the object named "globalSettings".
/// </summary>
[Serializable]
public class globalSettings : MonoBehaviour
{
	public bool GAME_DEMO = true;
	public bool SOLRONIA_BUILD = false;
	public bool RATE_BUTTON = true;
	public bool useLatinFont = false;

	public const float RadarSize_SMALL = 0.75f;
	[NonSerialized]
	public static float radarExtraScaling = 1;
	[NonSerialized]
	public static float touchPadScale = 1;

	public int modeSelection = -1;
	public int difficultySelection = 1;

	public bool gameplayed;
	public bool previousWin;
	public int lastScore;
	public int gameClock;
	public int gameHighestBonus;
	public int gameTargetsDestroyed;
	public bool gameCountdownMode;

	public bool prefFirstRun = true;
	public int prefPositiveGamesPlayed;
	public int prefRateThreshold;
	// 0 not asked yet, 1 ask later, 2 rated, 3 never ask.
	public int prefRateApp;

	private int prefQuality;
	private float prefVolume;
	private bool prefMusic;
	private int prefCameraShake;

	public void Awake()
	{
		DontDestroyOnLoad(this);
		// Defaults when no key is saved: quality 2, volume 0.8, music on, camera shake 1, first
		// run set, no positive games, a rate threshold of 30 from GetDefaultRateThreshold, and
		// never asked to rate.
		prefQuality = PlayerPrefs.GetInt("prefQuality", 2);
		prefVolume = PlayerPrefs.GetFloat("prefVolume", 0.8f);
		// Booleans are stored as ints: only a stored 1 reads as true, and SavePrefs writes 1 or 0
		// back.
		prefMusic = PlayerPrefs.GetInt("prefMusic", 1) == 1;
		prefCameraShake = PlayerPrefs.GetInt("prefCameraShake", 1);
		prefFirstRun = PlayerPrefs.GetInt("prefFirstRun", 1) == 1;
		prefPositiveGamesPlayed = PlayerPrefs.GetInt("prefPositiveGamesPlayed", 0);
		prefRateThreshold = PlayerPrefs.GetInt("prefRateThreshold", GetDefaultRateThreshold());
		prefRateApp = PlayerPrefs.GetInt("prefRateApp", 0);
	}

	public void SavePrefs()
	{
		PlayerPrefs.SetInt("prefQuality", prefQuality);
		PlayerPrefs.SetFloat("prefVolume", prefVolume);
		PlayerPrefs.SetInt("prefMusic", prefMusic ? 1 : 0);
		PlayerPrefs.SetInt("prefCameraShake", prefCameraShake);
		PlayerPrefs.SetInt("prefFirstRun", prefFirstRun ? 1 : 0);
		PlayerPrefs.SetInt("prefPositiveGamesPlayed", prefPositiveGamesPlayed);
		PlayerPrefs.SetInt("prefRateThreshold", prefRateThreshold);
		PlayerPrefs.SetInt("prefRateApp", prefRateApp);
		// PlayerPrefs.Save writes the values to storage at once instead of waiting for the
		// application to quit.
		PlayerPrefs.Save();
	}

	public void OnApplicationQuit()
	{
		SavePrefs();
	}

	public int GetQualityLevel() { return prefQuality; }
	public void SetQualityLevel(int level) { prefQuality = level; }
	public float GetVolumeLevel() { return prefVolume; }
	public void SetVolumeLevel(float volume) { prefVolume = volume; }
	public bool GetMusicEnabled() { return prefMusic; }
	public void SetMusicEnabled(bool enabled) { prefMusic = enabled; }
	public int GetCameraShake() { return prefCameraShake; }
	public void SetCameraShake(int shake) { prefCameraShake = shake; }
	public bool IsFirstRun() { return prefFirstRun; }
	public int GetDefaultRateThreshold() { return 30; }

	// Quality tiers, as the menu describes them: extra details, then transparent (high quality)
	// objects, then dynamic lights, then ultra.
	public bool UseExtraDetails() { return prefQuality >= 1; }
	/// <summary>
	/// The tiers stack: quality 2 enables extra details and high quality objects but not dynamic
	/// lights or ultra, and quality 0 enables none of them.
	/// </summary>
	public bool UseHighQualityObjects() { return prefQuality >= 2; }
	public bool UseDynamicLights() { return prefQuality >= 3; }
	public bool UseUltraMode() { return prefQuality >= 4; }

	// The Xperia Play's model code is R800.
	public bool IsXperiaDevice()
	{
		return SystemInfo.deviceModel.Contains("R800");
	}

	/// <summary>
	/// Clears only the last game's results; the prefs, build flags and menu selections stay as they
	/// are.
	/// </summary>
	public void ResetLevelState()
	{
		gameplayed = false;
		previousWin = false;
		lastScore = 0;
		gameClock = 0;
		gameHighestBonus = 0;
		gameTargetsDestroyed = 0;
		gameCountdownMode = false;
	}
}
