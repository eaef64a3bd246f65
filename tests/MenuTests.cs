/*
 * Checks the main menu by booting with chosen prefs, or through Host.AfterGame with a game's
 * results already in globalSettings, then clicking, sliding and selecting its widgets and reading
 * labels, saved prefs and the OpenURL lines the run prints. Saved scores use keys
 * prefsScore{rank}-{mode}, as AfterGame's prefs and Table's five ranks show, and a Boot with
 * keepPrefs checks what a run kept.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class MenuTests
{
	[Fact]
	public void MenuOpensWithSavedScoresMusicTutorialOptionsTitleAndCyclingTables()
	{
		// Without prefFirstRun=0 this is a first run, which selects Tutorial; the score tables
		// cycle, reaching Downpour's mode-1 table by 7 s.
		Boot(prefs: new[] { "prefsScore0-0=500", "prefsScore0-1=700" });
		Do("wait 1");
		Assert.Equal("500", Text("gLabel_Scores0"));
		Assert.True(Get<AudioSource>("menu").isPlaying);
		Assert.Equal("Start", Text("gLabel_MainStart"));
		Assert.Equal("On", Get<UIPopupList>("gPop_Music").selection);
		Assert.Equal(new[] { "Ultra", "High", "Normal", "Medium", "Low" }, Get<UIPopupList>("gPop_Quality").items);
		Assert.True(Obj("titleCube(Clone)").transform.position.x > 220);
		Do("wait 6");
		Assert.Equal(220f, Obj("titleCube(Clone)").transform.position.x);
		Assert.Equal("Downpour", Text("gLabel_TitleGameMode"));
		Assert.Equal("700", Text("gLabel_Scores0"));
		Assert.Contains("Starting background controller scan", output.ToString());
		Do("click UpdateModeText");
		Assert.Equal("Tutorial", Text("gLabel_modeTitle"));
	}

	[Fact]
	public void ModeSelectWrapsAndTheDemoHidesModesNotInIt()
	{
		Boot(prefs: "prefFirstRun=0");
		Do("wait 0.2", "click UpdateModeText");
		Assert.Equal("Countdown", Text("gLabel_modeTitle"));
		Assert.Contains("three minutes", Text("gLabel_modeDescription"));
		// Next from Countdown reaches King Of The Hill, which the demo cannot start; two more
		// Nexts reach Invasion and Prev returns to Tutorial, startable again.
		Do("click GameModeNext");
		Assert.Equal("King Of The Hill", Text("gLabel_modeTitle"));
		Assert.Null(Obj("StartNormal"));
		Assert.NotNull(Obj("gLabel_Demo"));
		Do("click GameModeNext", "click GameModeNext");
		Assert.Equal("Invasion", Text("gLabel_modeTitle"));
		Do("click GameModePrev");
		Assert.Equal("Tutorial", Text("gLabel_modeTitle"));
		Assert.NotNull(Obj("StartNormal"));
		Assert.Null(Obj("gLabel_Demo"));
	}

	[Fact]
	public void StartingAGameFadesTheVolumeStoresTheChoiceAndLoadsTheLevel()
	{
		Boot(prefs: "prefFirstRun=0");
		Do("wait 0.2", "click UpdateModeText", "click StartHard", "wait 0.5");
		// Half a second after Start the volume is mid-fade; by 1.1 s the level is loaded and the
		// volume back at 0.8.
		Assert.InRange(AudioListener.volume, 0.3f, 0.7f);
		Assert.Equal(3, Settings.modeSelection);
		Assert.Equal(2, Settings.difficultySelection);
		Do("wait 0.6");
		Assert.Null(Obj("menu"));
		Assert.NotNull(Obj("countdown"));
		Assert.Equal(0.8f, AudioListener.volume, 3);
	}

	[Fact]
	public void AfterAGameTheScoreWithItsBonusIsPlacedSavedAndShown()
	{
		// A win adds bonus × kills, 2 × 25 = 50, so 350 becomes 400 and lands at rank 1 between
		// 500 and 300.
		AfterGame(3, true, 350, bonus: 2, kills: 25, prefs: new[] { "prefsScore0-3=500", "prefsScore1-3=300", "prefsScore2-3=100" });
		Assert.Equal("Level cleared with a new high score! 400", Text("gLabel_Title1"));
		Assert.Equal("Survival bonus = 50", Text("gLabel_Title2"));
		Assert.Equal(new[] { 500, 400, 300, 100, 0 }, Table());
		Assert.Equal("25", Text("gLabel_Kills1"));
		Assert.Equal("2", Text("gLabel_Bonus1"));
		Assert.NotNull(Obj("guiPanel_GamePlayed"));
		// Restart writes prefs, so the new rank-1 entry survives the reboot.
		Restart();
		Assert.Equal(400, PlayerPrefs.GetInt("prefsScore1-3", 0));
	}

	[Fact]
	public void ATieIsPlacedBelowTheEqualScoreAndZeroNeverEnters()
	{
		// An equal 300 goes below the saved one, whose 5 kills stay at rank 1 while this game's 9
		// sit at rank 2.
		AfterGame(3, false, 300, kills: 9, prefs: new[] { "prefsScore0-3=500", "prefsScore1-3=300", "prefsDestroyed1-3=5", "prefsScore2-3=100" });
		Assert.Equal("New high score! 300", Text("gLabel_Title1"));
		Assert.Equal(new[] { 500, 300, 300, 100, 0 }, Table());
		Assert.Equal("5", Text("gLabel_Kills1"));
		Assert.Equal("9", Text("gLabel_Kills2"));
		// A score of 0 enters no rank, so the empty table stays all zeros.
		AfterGame(3, false, 0);
		Assert.Equal("Final score: 0", Text("gLabel_Title1"));
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, Table());
	}

	[Fact]
	public void GauntletAddsTheTimeBonusOnlyForAWinWithTimeLeft()
	{
		// Gauntlet is mode 2; a win adds 2000 per second left, 12 × 2000 = 24000, giving 25000,
		// while a loss shows bonus and kills and adds nothing.
		AfterGame(2, true, 1000, clock: 12);
		Assert.Equal("Time remaining: 12s = 24000", Text("gLabel_Title2"));
		Assert.Equal(25000, Table()[0]);
		AfterGame(2, false, 1000, clock: 12, bonus: 3, kills: 9);
		Assert.Equal("Max bonus: 3 Kills: 9", Text("gLabel_Title2"));
		Assert.Equal(1000, Table()[0]);
	}

	[Fact]
	public void CountdownAddsNoSurvivalBonusForALoss()
	{
		AfterGame(3, false, 1000, bonus: 3, kills: 9);
		Assert.Equal("Max bonus: 3 Kills: 9", Text("gLabel_Title2"));
		Assert.Equal(1000, Table()[0]);
	}

	[Fact]
	public void TheRatePromptWaitsForMoreGoodGamesThanTheThreshold()
	{
		// 29 plus this win makes 30, which must not be enough; a loss leaves the count alone,
		// prefRateApp=2 stops the prompt, and only 31 shows it.
		AfterGame(3, true, 100, prefs: "prefPositiveGamesPlayed=29");
		Do("click ShowLoopingScores");
		Assert.Null(Obj("guiPanel_RateButtons"));
		Assert.Equal(30, Settings.prefPositiveGamesPlayed);
		AfterGame(3, false, 0, prefs: "prefPositiveGamesPlayed=30");
		Assert.Equal(30, Settings.prefPositiveGamesPlayed);
		AfterGame(3, true, 100, prefs: new[] { "prefPositiveGamesPlayed=30", "prefRateApp=2" });
		Do("click ShowLoopingScores");
		Assert.Null(Obj("guiPanel_RateButtons"));
		AfterGame(3, true, 100, prefs: "prefPositiveGamesPlayed=30");
		Do("click ShowLoopingScores");
		Assert.NotNull(Obj("guiPanel_RateButtons"));
		Assert.Equal("Rate Game", Text("gLabel_modeTitle"));
	}

	[Theory]
	[InlineData("RateAskLater", 1, 60)]
	[InlineData("RateDontAsk", 3, 30)]
	[InlineData("RateNow", 2, 30)]
	public void EachRateAnswerIsSavedAndClosesThePrompt(string answer, int rateApp, int threshold)
	{
		// Later doubles the threshold from 30 to 60; each answer closes the prompt and only
		// RateNow adds a page before Buy's.
		AfterGame(3, true, 100, prefs: "prefPositiveGamesPlayed=30");
		Do("click ShowLoopingScores", "click " + answer);
		Assert.Null(Obj("guiPanel_RateButtons"));
		Do("click BuyGamePressed");
		string[] pages = StorePages();
		// The demo build rates its light edition: Buy's page with ".lite" added.
		if (answer == "RateNow") Assert.Equal(new[] { pages[1] + ".lite", pages[1] }, pages);
		else Assert.Single(pages);
		Boot(null, null, true);
		Assert.Equal(rateApp, PlayerPrefs.GetInt("prefRateApp", 0));
		Assert.Equal(threshold, PlayerPrefs.GetInt("prefRateThreshold", 0));
	}

	[Fact]
	public void OptionsChangeVolumeMusicAndShakeAtOnceAndQualityOnlyOnDone()
	{
		Boot(prefs: "prefFirstRun=0");
		Do("wait 0.2", "slide gSlider_Volume 0.3");
		// Before the options panel opens the slider has no effect, leaving the volume at 0.8.
		Assert.Equal(0.8f, Settings.GetVolumeLevel(), 3);
		Do("click OptionPanelActive", "slide gSlider_Volume 0.5", "select gPop_Music Off", "select gPop_CamerShake High", "select gPop_Quality Ultra");
		Assert.Equal(0.5f, AudioListener.volume);
		Assert.False(Get<AudioSource>("menu").isPlaying);
		Assert.Equal(2, Settings.GetCameraShake());
		// Volume, music and shake apply at once; quality stays 2 until Done sets Ultra, 4, which
		// survives a reboot with the music still off.
		Assert.Equal(2, Settings.GetQualityLevel());
		Do("click OptionPanelDone");
		Assert.Equal(4, Settings.GetQualityLevel());
		Boot(null, null, true);
		Do("wait 0.1");
		Assert.Equal(4, Settings.GetQualityLevel());
		Assert.Equal("Off", Get<UIPopupList>("gPop_Music").selection);
		Assert.False(Get<AudioSource>("menu").isPlaying);
	}

	[Fact]
	public void GamepadPanelShowsTheControllersAndRescans()
	{
		Boot(prefs: "prefFirstRun=0");
		Do("controller zee 2", "wait 1.5", "click OptionPanelActive", "click UpdateGamepadDetails");
		// A two-stick pad moves with joystick 0 and fires with joystick 1; a one-stick pad fires
		// with buttons A and B.
		Assert.Equal("zee\nJoystick 0", Text("gLabel_MoveDesc"));
		Assert.Equal("zee\nJoystick 1", Text("gLabel_FireDesc"));
		Do("drop zee");
		Do("controller solo 1", "click RescanGamepad");
		Assert.Equal("Scanning...", Text("gLabel_MoveDesc"));
		Do("wait 1.5");
		Assert.Equal("solo\nJoystick 0", Text("gLabel_MoveDesc"));
		Assert.Equal("solo\nButtons A and B", Text("gLabel_FireDesc"));
		// With no controller left the rescan clears the labels and disables the gamepad.
		Do("drop solo", "click RescanGamepad", "wait 0.1");
		Assert.Equal("", Text("gLabel_MoveDesc"));
		Assert.False(Get<gamepadManager>("globalSettings").GamepadEnabled());
	}

	[Fact]
	public void ARescanDuringAScanIsSkipped()
	{
		Boot(prefs: "prefFirstRun=0");
		// The rescan arrives while the boot scan is still running, is ignored, and leaves the
		// label at "Scanning..." though that scan found the pad.
		Do("controller zee 2", "wait 0.3", "click OptionPanelActive", "click UpdateGamepadDetails", "click RescanGamepad", "wait 2");
		Assert.Equal("Scanning...", Text("gLabel_MoveDesc"));
		Assert.Equal(1, Get<gamepadManager>("globalSettings").GetControllerMove());
	}

	[Fact]
	public void LeaderboardBuyAndQuit()
	{
		Boot(prefs: "prefFirstRun=0");
		Do("wait 0.2", "click BuyGamePressed");
		Assert.Single(StorePages());
		// The leaderboard button stays inactive until signed in; signed in, the Countdown score
		// posts once to its board.
		Assert.False(Get<menuSelector>("menu").gButton_GameCenter.active);
		GameCenterSupport leaderboards = Get<GameCenterSupport>("globalSettings");
		leaderboards.signedIn = true;
		Settings.modeSelection = 3;
		Settings.gameplayed = true;
		Settings.lastScore = 350;
		Application.LoadLevel("MainMenu");
		Do("wait 0.1", "click GameCenterPressed");
		Assert.Equal(new KeyValuePair<string, int>("grp.LIVE_COUNTDOWN", 350), Assert.Single(leaderboards.posted));
		Assert.Contains("Leaderboard grp.LIVE_COUNTDOWN: 350", output.ToString());
		Do("send menu QuitGame");
		Assert.True(Engine.quit);
		// Escape at the menu quits as well.
		Boot();
		Do("key escape", "wait 0.1");
		Assert.True(Engine.quit);
	}

	static string[] StorePages()
	{
		// Collects the OpenURL lines printed so far, without the carriage returns of Windows line
		// ends.
		return output.ToString().Split('\n').Where(l => l.StartsWith("OpenURL: ")).Select(l => l.TrimEnd('\r')).ToArray();
	}
}
