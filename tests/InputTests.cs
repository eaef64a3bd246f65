/*
 * Checks each input path by feeding simulated keys, touches, rear-touchpad contacts and gamepad
 * sticks to a running Countdown game and measuring the ship's position and the newest shot. The
 * ship is expected to move about 100 units per second at full deflection, so half a second gives
 * 45–55. WithController attaches a simulated controller and waits past its one-second connect
 * before starting.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class InputTests
{
	static Vector3 Shot()
	{
		// Uses the position of the last projectile the scene search returns.
		return UnityEngine.Object.FindObjectsOfType(typeof(projectileScript)).Cast<projectileScript>().Last().transform.position;
	}

	[Fact]
	public void DesktopKeysMoveAndFire()
	{
		StartCountdown();
		Do("key up", "wait 0.5");
		Assert.InRange(Ship.z, 45, 55);
		Do("key j", "wait 0.5");
		Assert.InRange(Ship.x, -55, -45);
		// After the release the ship must stop within 0.1 s and stay put.
		Do("key", "wait 0.1");
		Vector3 stopped = Ship;
		Do("wait 0.3");
		Assert.Equal(stopped, Ship);
		Do("key d", "wait 0.05", "key", "wait 0.1");
		Assert.True(Shot().x > stopped.x + 20);
		Do("key s", "wait 0.05", "key", "wait 0.1");
		Assert.True(Shot().z < stopped.z - 20);
	}

	[Fact]
	public void TouchSticksMoveAndFireAndStopOnRelease()
	{
		StartCountdown(platform: "Android");
		// The left touch moved 60 px up drives the ship forward and the right one moved 60 px
		// right fires along +x.
		Do("touch 0 began 200 240", "touch 1 began 600 240", "wait 0.05", "touch 0 moved 200 300", "touch 1 moved 660 240", "wait 0.5");
		Assert.InRange(Ship.z, 40, 55);
		Assert.Equal(0f, Ship.x, 3);
		Assert.True(Shot().x > 20);
		Assert.NotNull(Obj("leftPad"));
		Do("touch 0 ended 200 300", "touch 1 ended 660 240", "wait 0.05");
		Vector3 stopped = Ship;
		Do("wait 0.3");
		Assert.Equal(stopped, Ship);
		Assert.Null(Obj("leftPad"));
		// A cancelled touch must stop the ship and remove the pad just like an ended one.
		Do("touch 2 began 200 240", "wait 0.05", "touch 2 moved 200 300", "wait 0.1", "touch 2 canceled 200 300", "wait 0.05");
		stopped = Ship;
		Do("wait 0.3");
		Assert.Equal(stopped, Ship);
		Assert.Null(Obj("leftPad"));
		Do("key escape", "wait 0.1", "key", "wait 0.6");
		Assert.NotNull(Obj("menu"));
		Assert.False(Settings.previousWin);
	}

	[Fact]
	public void TouchDeadzoneKeepsAStickOnOneAxis()
	{
		StartCountdown(platform: "Android");
		// A 4 px sideways drift against 60 px up falls in the deadzone, so x stays 0.
		Do("touch 0 began 200 240", "wait 0.05", "touch 0 moved 204 300", "wait 0.5");
		Assert.Equal(0f, Ship.x, 3);
		Assert.True(Ship.z > 40);
	}

	[Fact]
	public void WhilePausedTheQuitButtonEndsTheGameAndOtherTouchesDoNot()
	{
		StartCountdown(platform: "Android");
		Do("send hoverShip OnApplicationPause true");
		Assert.Equal(0, Time.timeScale);
		// Paused at timeScale 0, a touch at (100, 100) must leave the game running, while one at
		// (410, 250) quits to the menu and restores timeScale 1.
		Do("touch 0 began 100 100", "wait 0.1", "touch 0 ended 100 100", "wait 0.1");
		Assert.NotNull(Obj("countdown"));
		Do("touch 1 began 410 250", "wait 0.1");
		Assert.NotNull(Obj("menu"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void RearTouchpadSticksHaveFixedCentres()
	{
		StartCountdown(platform: "Android", device: "R800i");
		Assert.Null(Obj("leftstick"));
		// Rear contacts that never move still drive and fire, so each pad's centre is fixed rather
		// than set where the touch began.
		Do("rear 0 began 220 100", "rear 1 began 900 165", "wait 0.5");
		Assert.InRange(Ship.z, 45, 55);
		Assert.True(Shot().x > 20);
		Do("rear 0 ended 220 100", "rear 1 ended 900 165", "wait 0.05");
		Vector3 stopped = Ship;
		Do("wait 0.3");
		Assert.Equal(stopped, Ship);
		Assert.Contains("Xperia detected - won't init Zeemote plugin", output.ToString());
	}

	static void WithController(int sticks, string platform = null)
	{
		Boot(platform, null, false, "prefFirstRun=0");
		Do("controller zee " + sticks, "wait 1.2", "click UpdateModeText", "click StartEasy", "wait 1.2");
	}

	[Fact]
	public void ZeemoteDualStickMovesFiresAndTurnsOffWhenDropped()
	{
		WithController(2);
		// Stick (0.6, 0.8) has length 1, so one second moves about 60 in x and 80 in z.
		Do("stick zee 0 0.6 0.8", "stick zee 1 -1 0", "wait 1");
		Assert.InRange(Ship.x, 55, 62);
		Assert.InRange(Ship.z, 75, 82);
		Assert.True(Shot().x < Ship.x - 20);
		Do("stick zee 0 0 0", "wait 0.05");
		Vector3 stopped = Ship;
		Do("wait 0.3");
		Assert.Equal(stopped, Ship);
		Do("drop zee", "wait 0.05");
		Assert.False(Get<inputZeemote>("inputControllers").enabled);
	}

	[Fact]
	public void ZeemoteDeadzoneAndForceCap()
	{
		WithController(2);
		// 0.15 in x is inside the deadzone, so only z moves, about 100 in a second.
		Do("stick zee 0 0.15 1", "wait 1");
		Assert.Equal(0f, Ship.x, 3);
		Assert.InRange(Ship.z, 95, 101);
		Vector3 before = Ship;
		// At (1, 1) the length is about 1.41, yet the distance covered stays near 100, so the
		// force is capped at 1.
		Do("stick zee 0 1 1", "wait 1");
		Assert.InRange(Vector3.Distance(before, Ship), 95, 101);
	}

	[Fact]
	public void ASingleStickFiresWithItsButtonsAlongOrAgainstTheMovement()
	{
		WithController(1);
		// With one stick, button 0 fires along the last movement and button 1 against it.
		Do("stick zee 0 1 0", "wait 0.05", "stick zee 0 0 0", "button zee 0 1", "wait 0.05", "button zee 0 0", "wait 0.1");
		Assert.True(Shot().x > Ship.x + 20);
		Do("button zee 1 1", "wait 0.05", "button zee 1 0", "wait 0.1");
		Assert.True(Shot().x < Ship.x - 20);
	}

	[Fact]
	public void AnIdleGamepadSendsItsStopOnceSoTouchMovementGoesOn()
	{
		WithController(2, "Android");
		Do("touch 0 began 200 240", "wait 0.05", "touch 0 moved 200 300", "wait 0.5");
		Assert.True(Ship.z > 40);
	}

	[Fact]
	public void TheMenuScansForAGamepadInTheBackground()
	{
		Boot(prefs: "prefFirstRun=0");
		// The controller appears 2 s after boot; the menu must not have found it 32 s in but must
		// have by 35.5 s.
		Do("wait 2", "controller zee 2", "wait 30");
		Assert.Equal(-1, Get<gamepadManager>("globalSettings").GetControllerMove());
		Do("wait 3.5");
		Assert.Equal(1, Get<gamepadManager>("globalSettings").GetControllerMove());
	}

	[Theory]
	[InlineData("WindowsPlayer", true, false, false)]
	[InlineData("Android", false, true, false)]
	[InlineData("IPhonePlayer", false, true, true)]
	public void ThePlatformChoosesTheControlsAndTheGameEndTurnsThemOff(string platform, bool desktop, bool touch, bool sticks)
	{
		// Windows uses the keys, Android touch without on-screen sticks, iPhone touch with them;
		// DisableControls must switch both off and EnableControls restore the platform's choice.
		StartCountdown(platform: platform);
		Assert.Equal(desktop, Get<inputDesktop>("inputControllers").enabled);
		Assert.Equal(touch, Get<inputTouchJoypad>("inputControllers").enabled);
		Assert.Equal(sticks, Obj("leftstick") != null);
		Do("send inputControllers DisableControls");
		Assert.False(Get<inputDesktop>("inputControllers").enabled || Get<inputTouchJoypad>("inputControllers").enabled);
		Do("send inputControllers EnableControls");
		Assert.Equal(desktop, Get<inputDesktop>("inputControllers").enabled);
		Assert.Equal(touch, Get<inputTouchJoypad>("inputControllers").enabled);
	}
}
