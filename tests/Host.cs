// Runs the example's levels through the engine stand-in, one clean run per test: a clean scene,
// clean prefs, and the scripts' statics as they were when the program started.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Host
{
	static readonly List<KeyValuePair<FieldInfo, object>> statics = typeof(menuSelector).Assembly.GetTypes()
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly && !f.DeclaringType.IsGenericTypeDefinition)
		.Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();

	public static StringWriter output;

	// prefs: "key=value" ints, set before the boot as a saved run would have left them.
	public static void Boot(string platform = null, string device = null, bool keepPrefs = false, params string[] prefs)
	{
		Engine.Reset(keepPrefs);
		foreach (KeyValuePair<FieldInfo, object> s in statics) s.Key.SetValue(null, s.Value);
		Engine.random = new System.Random(7);
		if (platform != null) Engine.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform);
		if (device != null) Engine.deviceModel = device;
		foreach (string p in prefs) PlayerPrefs.SetInt(p.Split('=')[0], int.Parse(p.Split('=')[1]));
		output = new StringWriter();
		Console.SetOut(output);
		Scenes.Register();
		Scenes.Boot();
	}

	// Boots past the first run and starts a Countdown game at this difficulty.
	public static void StartCountdown(string difficulty = "Normal", string platform = null, string device = null, params string[] prefs)
	{
		Boot(platform, device, false, prefs.Concat(new[] { "prefFirstRun=0" }).ToArray());
		Do("wait 0.5", "click UpdateModeText", "click Start" + difficulty, "wait 1.2");
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Scenes.Command(c);
	}

	public static GameObject Obj(string name) { return GameObject.Find(name); }
	public static T Get<T>(string name) where T : Component { return Obj(name).GetComponent<T>(); }
	public static string Text(string name) { return Get<UILabel>(name).text; }
	public static globalSettings Settings { get { return Get<globalSettings>("globalSettings"); } }
	public static GlobalTargetManagerScript Manager { get { return Get<GlobalTargetManagerScript>("GlobalManager"); } }
	public static Vector3 Ship { get { return Obj("hoverShip").transform.position; } }
	public static int Count(string name) { return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Count(t => ((Transform)t).name == name); }

	// A target from the level's own prefab, placed by hand.
	public static targetManager Target(float x, float z, string prefab = "target")
	{
		js_timedTargetCreator creator = Get<js_timedTargetCreator>("countdown");
		Transform source = prefab == "target" ? creator.targetPrefab : creator.burstGunshipPrefab;
		return (targetManager)((Transform)UnityEngine.Object.Instantiate(source, new Vector3(x, 10, z), Quaternion.identity)).GetComponent(typeof(targetManager));
	}

	// Ends the game the way the level does and reads the score it wrote.
	public static int Score()
	{
		Manager.EndGameInstantly();
		return Settings.lastScore;
	}

	// The menu after a game with these results, as the level writes them into globalSettings.
	public static void AfterGame(int mode, bool win, int score, int clock = 0, int bonus = 1, int kills = 0, params string[] prefs)
	{
		Boot(null, null, false, prefs.Concat(new[] { "prefFirstRun=0" }).ToArray());
		Do("wait 0.1");
		globalSettings s = Settings;
		s.modeSelection = mode;
		s.gameplayed = true;
		s.previousWin = win;
		s.lastScore = score;
		s.gameClock = clock;
		s.gameHighestBonus = bonus;
		s.gameTargetsDestroyed = kills;
		Application.LoadLevel("MainMenu");
		Do("wait 0.1");
	}

	// The program ends (prefs written) and starts again.
	public static void Restart()
	{
		Engine.Quit();
		Boot(null, null, true);
	}

	public static int[] Table()
	{
		return Enumerable.Range(0, 5).Select(i => int.Parse(Text("gLabel_Scores" + i))).ToArray();
	}
}

// Dice that always roll this number, within the asked range.
public class Dice : System.Random
{
	public int roll;
	public override int Next(int min, int max) { return Math.Max(min, Math.Min(roll, max - 1)); }
}
