using System;
using UnityEngine;

/// <summary>
/// Keeps a level's score, kills, bonus multiplier, play area and round clock, and ends the game by
/// writing the results into globalSettings and loading the menu. Sits on "GlobalManager".
/// </summary>
[Serializable]
public class GlobalTargetManagerScript : MonoBehaviour
{
	// Each score call adds its points times this multiplier; bonus pickups raise it.
	public int bonusMultiplier = 1;

	private globalSettings settings;
	private float leftBound;
	private float rightBound;
	private float topBound;
	private float bottomBound;
	private float targetHeight;
	private bool endlessMode;
	private float regenTime;
	private Component countdownCallback;
	private float clock;
	private bool clockRunning;
	private bool countdownGame;
	private int score;
	private int targetsDestroyed;
	private int winTargetsLeft;

	public void Awake()
	{
		settings = (globalSettings)GameObject.Find("globalSettings").GetComponent(typeof(globalSettings));
		// The menu fades the volume out before loading a level.
		AudioListener.volume = settings.GetVolumeLevel();
	}

	public void Update()
	{
		if (!clockRunning) return;
		clock -= Time.deltaTime;
		if (clock <= 0)
		{
			clock = 0;
			clockRunning = false;
			countdownCallback.SendMessage("CountdownExpired");
		}
	}

	public void SetBoundingArea(float left, float right, float top, float bottom, float height)
	{
		leftBound = left;
		rightBound = right;
		topBound = top;
		bottomBound = bottom;
		targetHeight = height;
	}

	// A random spot inside the play area, at the targets' height.
	public Vector3 GetRandomPosition()
	{
		return new Vector3(UnityEngine.Random.Range(leftBound, rightBound), targetHeight, UnityEngine.Random.Range(bottomBound, topBound));
	}

	public void SetEndlessMode(bool endless) { endlessMode = endless; }
	public void SetRegenTime(float time) { regenTime = time; }
	public void SetCountdownCallbackComp(Component callback) { countdownCallback = callback; }

	public void StartClockCountdown(int minutes, int seconds)
	{
		clock = minutes * 60 + seconds;
		clockRunning = true;
		countdownGame = true;
	}

	public int GetDifficultyModifier()
	{
		return settings.difficultySelection;
	}

	public void AddTarget()
	{
		winTargetsLeft++;
	}

	public void UpdateScore(int points)
	{
		score += points * bonusMultiplier;
	}

	// Outside endless mode the last win target destroyed clears the level.
	public void TargetDestroyed(int points)
	{
		targetsDestroyed++;
		UpdateScore(points);
		winTargetsLeft--;
		if (!endlessMode && winTargetsLeft <= 0) EndGameInstantly();
	}

	public void EndGameInstantly()
	{
		EndGame(true);
	}

	public void GameLost()
	{
		EndGame(false);
	}

	private void EndGame(bool win)
	{
		settings.gameplayed = true;
		settings.previousWin = win;
		settings.lastScore = score;
		settings.gameClock = (int)clock;
		settings.gameHighestBonus = bonusMultiplier;
		settings.gameTargetsDestroyed = targetsDestroyed;
		settings.gameCountdownMode = countdownGame;
		if (Debug.isDebugBuild) Debug.Log("Game over, score " + score + ", kills " + targetsDestroyed + ", win " + win);
		Application.LoadLevel("MainMenu");
	}
}
