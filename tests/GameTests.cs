/*
 * Drives Countdown games and the in-game pools through Host: each test boots a fresh run, places
 * or kills targets by hand, advances time with Do("wait ...") and reads back scores, pooled
 * objects and menu labels. Dice pins the rolls a bonus drop depends on, and StopSpawning keeps the
 * level from adding targets that would change the counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class GameTests
{
	/// <summary>
	/// Counts only enabled renderers, so hidden pooled objects are left out, unlike Host.Count,
	/// which counts every Transform of that name.
	/// </summary>
	static int Shown(string name)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(Renderer)).Count(r => ((Renderer)r).enabled && ((Renderer)r).name == name);
	}

	[Fact]
	public void ACountdownGameRunsThreeMinutesEndsWithTheSmartBombAndTheMenuShowsItsScore()
	{
		StartCountdown("Easy");
		Assert.Null(Obj("gridEffect0"));
		Assert.Equal("flat", Get<Renderer>("arena").material.name);
		Assert.NotNull(Obj("shield"));
		// StartCountdown has already waited 1.2 s; at 178 s more the controls are still on, and
		// two seconds later they are off while the shield stays.
		Do("wait 178");
		int targets = Count("target(Clone)");
		Assert.True(targets > 10);
		Assert.True(Get<inputDesktop>("inputControllers").enabled);
		Do("wait 2");
		Assert.False(Get<inputDesktop>("inputControllers").enabled);
		Assert.NotNull(Obj("shield"));
		Do("wait 1");
		Assert.Equal(0, Count("target(Clone)"));
		Do("wait 4");
		Assert.True(Settings.previousWin);
		// The count taken before the end must equal the kills, and the score is expected to be
		// targets × 101, e.g. 12 targets give 1212.
		Assert.Equal(targets, Settings.gameTargetsDestroyed);
		Assert.Equal("Survival bonus = " + targets, Text("gLabel_Title2"));
		int score = int.Parse(Text("gLabel_Scores0"));
		Assert.Equal(targets * 101, score);
		// Restart keeps the written prefs; 15.1 s of menu cycling reaches the Countdown table,
		// whose top entry must be this score.
		Restart();
		Do("wait 15.1");
		Assert.Equal("Countdown", Text("gLabel_TitleGameMode"));
		Assert.Equal(score.ToString(), Text("gLabel_Scores0"));
	}

	[Fact]
	public void TheClockCallsBackOnceWhenItReachesZero()
	{
		StartCountdown();
		Probe probe = Obj("countdown").AddComponent<Probe>();
		Manager.SetCountdownCallbackComp(probe);
		// The clock should reach zero after one second: no CountdownExpired call at 0.9 s, exactly
		// one by 1.9 s.
		Manager.StartClockCountdown(0, 1);
		Do("wait 0.9");
		Assert.Equal(0, probe.calls);
		Do("wait 1");
		Assert.Equal(1, probe.calls);
	}

	[Fact]
	public void ATargetTakesHitsScaledByDifficultyExplodesScoresAndDropsABonus()
	{
		StartCountdown();
		Get<js_timedTargetCreator>("countdown").StopSpawning();
		// Dice returns 2 for every Next(min, max) whose range holds 2, the roll this test needs
		// for a bonus to drop.
		Engine.random = new Dice { roll = 2 };
		targetManager target = Target(0, 60);
		Do("key w", "wait 0.05", "key", "wait 0.5");
		Assert.Equal(0, Count("projectile(Clone)"));
		// On Normal two points leave the target alive and a third destroys it, with a 16-flare
		// explosion and a "200" label at once.
		target.SendMessage("RegisterHit", 2);
		Do("wait 0.05");
		Assert.True(target);
		target.SendMessage("RegisterHit", 1);
		Assert.Equal(16, Shown("flare(Clone)"));
		Assert.Equal("200", Get<exSpriteFont>("textLabel0").text);
		Do("wait 0.25");
		Assert.False(target);
		bonusPickup bonus = UnityEngine.Object.FindObjectsOfType(typeof(bonusPickup)).Cast<bonusPickup>().Single(b => b.renderer.enabled);
		Assert.Equal(60f, bonus.transform.position.z);
		// Half a second forward, about 50 units, carries the ship onto the pickup at z = 60, which
		// doubles the multiplier.
		Do("key up", "wait 0.5", "key", "wait 0.1");
		Assert.Equal(2, Manager.bonusMultiplier);
		Assert.Equal(200, Score());
	}

	[Fact]
	public void NoBonusDropsOnARollAboveTwo()
	{
		StartCountdown();
		Engine.random = new Dice { roll = 3 };
		Target(0, 300).InstantKill();
		Do("wait 0.3");
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType(typeof(bonusPickup)), b => ((bonusPickup)b).renderer.enabled);
	}

	[Fact]
	public void ASecondHitDuringTheExplosionDelayDoesNotScoreAgain()
	{
		StartCountdown("Easy");
		targetManager target = Target(0, 300);
		Do("wait 0.05");
		target.SendMessage("RegisterHit", 2);
		// The second lethal hit lands inside the explosion delay and must add neither score nor a
		// kill.
		target.SendMessage("RegisterHit", 2);
		Do("wait 0.3");
		Assert.Equal(100, Score());
		Assert.Equal(1, Settings.gameTargetsDestroyed);
	}

	[Fact]
	public void APooledTargetIsResetToFullHitPointsInsteadOfDestroyed()
	{
		StartCountdown("Easy");
		targetManager target = Target(0, 300);
		// A pooled target must survive its kill and be reset; a one-point hit then leaves it alive
		// on Easy's two points, so only 100 scores.
		target.isPooledObject = true;
		Do("wait 0.05");
		target.SendMessage("RegisterHit", 2);
		Do("wait 0.3");
		Assert.True(target);
		target.SendMessage("RegisterHit", 1);
		Do("wait 0.3");
		Assert.Equal(100, Score());
	}

	[Fact]
	public void OutsideEndlessModeTheLastWinTargetClearsTheLevel()
	{
		StartCountdown("Easy");
		Get<js_timedTargetCreator>("countdown").StopSpawning();
		foreach (targetManager t in UnityEngine.Object.FindObjectsOfType(typeof(targetManager))) t.InstantKill();
		Do("wait 0.3");
		// With endless mode off the level must stay while one placed target is left and load the
		// menu, as a win, when it falls.
		Manager.SetEndlessMode(false);
		Target(0, 300);
		targetManager first = Target(0, 300);
		Do("wait 0.05");
		first.InstantKill();
		Do("wait 0.3");
		Assert.NotNull(Obj("countdown"));
		Obj("target(Clone)").GetComponent<targetManager>().InstantKill();
		Do("wait 0.3");
		Assert.NotNull(Obj("menu"));
		Assert.True(Settings.previousWin);
	}

	[Fact]
	public void TargetsMoveOnScreenWhenVisibleOrNearThePlayer()
	{
		StartCountdown();
		// A distant target switches parent on the visibility messages; the near one at (0, 60)
		// stays under OnScreenTargets even when told it became invisible.
		targetManager far = Target(300, 300);
		Do("wait 0.05");
		Assert.Equal("OffScreenTargets", far.transform.parent.name);
		far.SendMessage("OnBecameVisible");
		Assert.Equal("OnScreenTargets", far.transform.parent.name);
		far.SendMessage("OnBecameInvisible");
		Assert.Equal("OffScreenTargets", far.transform.parent.name);
		targetManager near = Target(0, 60);
		Do("wait 0.05");
		Assert.Equal("OnScreenTargets", near.transform.parent.name);
		near.SendMessage("OnBecameInvisible");
		Assert.Equal("OnScreenTargets", near.transform.parent.name);
	}

	[Fact]
	public void ExplosionPoolHandsOutInOrderAndShowsAllTwentyFourChildrenInUltra()
	{
		StartCountdown(prefs: "prefQuality=4");
		explosionPoolManager pool = Get<explosionPoolManager>("GlobalManager");
		pool.CreateFragExplosion(1, new Vector3(1, 0, 0), Quaternion.identity, true);
		Assert.Equal(16, Shown("flare(Clone)"));
		Assert.Equal(8, Shown("fragment(Clone)"));
		Assert.Equal(1, Shown("shockwave(Clone)"));
		// Eleven requests in all: the test expects the eleventh, at x = 11, to reuse the first
		// explosion handed out.
		for (int i = 2; i <= 11; i++) pool.CreateExplosion(1, new Vector3(i, 0, 0), Quaternion.identity, true);
		explosionFromPool[] explosions = UnityEngine.Object.FindObjectsOfType(typeof(explosionFromPool)).Cast<explosionFromPool>().ToArray();
		Assert.Equal(11f, explosions[0].transform.position.x);
		Assert.Equal(2f, explosions[1].transform.position.x);
		Do("wait 0.3");
		Assert.True(UnityEngine.Object.FindObjectsOfType(typeof(Renderer)).Where(r => ((Renderer)r).enabled && r.name == "flare(Clone)").All(r => ((Renderer)r).transform.localScale.x < 1));
		Do("wait 2.8");
		Assert.All(explosions, e => Assert.False(e.enabled));
		Assert.Equal(0, Shown("flare(Clone)"));
	}

	[Fact]
	public void AReusedExplosionIsNotEndedByItsEarlierUsesTimer()
	{
		StartCountdown();
		explosionPoolManager pool = Get<explosionPoolManager>("GlobalManager");
		for (int i = 0; i < 10; i++) pool.CreateExplosion(3, Vector3.zero, Quaternion.identity, true);
		Do("wait 2.9");
		// Ten explosions fill the pool, so this one reuses the first; 3.1 s after that first use
		// its old timer must not hide the new flares.
		pool.CreateExplosion(3, Vector3.zero, Quaternion.identity, true);
		Do("wait 0.2");
		Assert.Equal(16, Shown("flare(Clone)"));
	}

	[Fact]
	public void LowerQualityAndSmallExplosionsShowFewerFlares()
	{
		StartCountdown(prefs: "prefQuality=0");
		explosionPoolManager pool = Get<explosionPoolManager>("GlobalManager");
		pool.CreateFragExplosion(1, Vector3.zero, Quaternion.identity, true);
		Assert.Equal(8, Shown("flare(Clone)"));
		Assert.False(UnityEngine.Object.FindObjectsOfType(typeof(Light)).Cast<Light>().Any(l => l.enabled));
		StartCountdown(prefs: "prefQuality=4");
		Get<explosionPoolManager>("GlobalManager").CreateFragExplosion(0.4f, Vector3.zero, Quaternion.identity, true);
		Assert.Equal(8, Shown("flare(Clone)"));
	}

	[Fact]
	public void ScoreLabelsAreHandedOutInOrderRiseAndHide()
	{
		StartCountdown();
		ingameLabelPoolManager labels = Get<ingameLabelPoolManager>("GlobalManager");
		// Eleven scores through ten labels: the eleventh lands on textLabel0, the twelfth on
		// textLabel1.
		for (int i = 0; i < 11; i++) labels.ShowScore(new Vector3(i, 0, 0), 100 + i, false);
		labels.ShowScore(Vector3.zero, 5, true);
		Assert.Equal("110", Get<exSpriteFont>("textLabel0").text);
		Assert.Equal("5", Get<exSpriteFont>("textLabel1").text);
		Assert.InRange(Obj("textLabel1").transform.position.y, 10f, 11f);
		Do("wait 0.5");
		Assert.InRange(Obj("textLabel2").transform.position.y, 5f, 15f);
		Do("wait 0.6");
		Assert.Equal(0, Shown("textLabel2"));
	}

	[Fact]
	public void ALabelHandedOutAgainWhileItShowsIsTakenOverByTheNewScore()
	{
		StartCountdown();
		ingameLabelPoolManager labels = Get<ingameLabelPoolManager>("GlobalManager");
		for (int i = 0; i < 10; i++) labels.ShowScore(Vector3.zero, 100 + i, false);
		Do("wait 0.5");
		// The eleventh score takes over textLabel0 at y = 50; 1.2 s after the label's first use it
		// must still show, risen to 63–65.5, and hide 0.4 s later.
		labels.ShowScore(new Vector3(0, 50, 0), 7, false);
		Do("wait 0.7");
		Assert.Equal(1, Shown("textLabel0"));
		Assert.InRange(Obj("textLabel0").transform.position.y, 63f, 65.5f);
		Do("wait 0.4");
		Assert.Equal(0, Shown("textLabel0"));
	}
}

/// <summary>
/// Counts the CountdownExpired messages the clock sends.
/// </summary>
public class Probe : MonoBehaviour
{
	public int calls;
	public void CountdownExpired() { calls++; }
}
