// The levels that the engine's scene files would hold (MainMenu and Countdown; art is blank), the
// boot, and the typed commands that stand for the player's keys, touches, gamepad and taps.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds each level in code from empty GameObjects, then feeds typed commands to it. Objects that
/// other scripts look up by name, such as "globalSettings" and "GlobalManager", must keep those
/// names. Templates passed through Engine.Prefab are what the pools and spawners copy.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Register must run before Boot, since Boot loads "MainMenu" by this name; EndGame also
	/// returns to the menu through Application.LoadLevel("MainMenu").
	/// </summary>
	public static void Register()
	{
		Engine.RegisterLevel("MainMenu", MainMenu);
		Engine.RegisterLevel("Countdown", Countdown);
	}

	public static void Boot()
	{
		// The three components share one object, and its name is what
		// GlobalTargetManagerScript.Awake passes to GameObject.Find to reach globalSettings.
		GameObject settings = Make("globalSettings", null, typeof(globalSettings), typeof(gamepadManager), typeof(GameCenterSupport));
		Object.DontDestroyOnLoad(settings);
		Engine.LoadLevel("MainMenu");
	}

	static void MainMenu()
	{
		// explosionPoolManager must sit on this same object, because menuRollingEnemies.Awake
		// fetches it with GetComponent.
		GameObject menu = Make("menu", null, typeof(AudioSource), typeof(menuSelector), typeof(menuRollingEnemies), typeof(explosionPoolManager));
		menuSelector m = menu.GetComponent<menuSelector>();
		menu.GetComponent<explosionPoolManager>().prefabToPool = Explosion();
		menuRollingEnemies rolling = menu.GetComponent<menuRollingEnemies>();
		// The three ships start at x -300, -100 and 100 and heights 0, 40 and 80, all at z -500,
		// inside menuRollingEnemies' default edges of -300 and 300.
		rolling.ships = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			rolling.ships[i] = Make("menuShip" + i, null, typeof(Renderer)).transform;
			rolling.ships[i].position = new Vector3(-300 + 200 * i, 40 * i, -500);
		}
		m.titleCubePrefab = Engine.Prefab(Make("titleCube", null, typeof(Renderer))).transform;
		// Fills public fields of menuSelector by type. A GameObject field gets a bare object named
		// after the field, a UILabel[] field gets five labelled objects named after the field plus
		// 0 to 4, and a MonoBehaviour field gets a new object carrying that component. Fields of
		// any other type keep their value.
		foreach (FieldInfo f in typeof(menuSelector).GetFields())
		{
			if (f.FieldType == typeof(GameObject)) f.SetValue(m, new GameObject(f.Name));
			else if (f.FieldType == typeof(UILabel[]))
			{
				UILabel[] rows = new UILabel[5];
				for (int i = 0; i < 5; i++) rows[i] = Make(f.Name + i, null, typeof(UILabel)).GetComponent<UILabel>();
				f.SetValue(m, rows);
			}
			else if (f.FieldType.IsSubclassOf(typeof(MonoBehaviour))) f.SetValue(m, Make(f.Name, null, f.FieldType).GetComponent(f.FieldType));
		}
		// Points each widget's eventReceiver and functionName at a handler on the menu object.
		Receive(m.gSlider_Volume, menu, "OnVolumeSliderChange");
		Receive(m.gPop_Music, menu, "OnMusicSelectorChange");
		Receive(m.gPop_CamerShake, menu, "OnCameraShakeChange");
		Receive(m.gPop_Quality, menu, "OnQualityChange");

		GameObject main = m.guiPanel_Main, scores = m.guiPanel_Scores, mode = m.guiPanel_GameMode, desc = m.guiPanel_GameModeDesc;
		GameObject options = m.guiPanel_Options, content = m.guiPabel_OptionsContent, pad = m.guiPanel_Gamepad;
		// Button returns its object, so buttons nest inside Under and are parented to the panel
		// like the labels. For example, the UpdateModeText button turns mode and desc on, turns
		// main and scores off, then calls UpdateModeText on the menu.
		Under(main, m.gLabel_MainStart, m.gLabel_MainOptions,
			Button(new GameObject("UpdateModeText"), menu, "UpdateModeText", On(mode, desc), Off(main, scores)),
			Button(new GameObject("OptionPanelActive"), menu, "OptionPanelActive", On(options), Off(main, scores)),
			Button(m.gButton_GameCenter, menu, "GameCenterPressed"),
			Button(m.gButton_BuyGame, menu, "BuyGamePressed"));
		Under(scores, m.gLabel_TitleGameMode, m.gLabel_Title1, m.gLabel_Title2, m.gLabel_ScorePanScore, m.gLabel_ScorePanKills, m.gLabel_ScorePanBonus);
		// These are separate calls. When the field is a UILabel[], a lone array argument becomes
		// the params array itself, so each of its labels is parented. Inside a longer list, the
		// array would be one element and fail the Component cast in Under.
		Under(scores, m.gLabel_Scores);
		Under(scores, m.gLabel_Kills);
		Under(scores, m.gLabel_Bonus);
		Under(mode, m.gLabel_Prev, m.gLabel_Next, m.gLabel_Easy, m.gLabel_Normal, m.gLabel_Hard, m.gLabel_Demo,
			Button(new GameObject("GameModePrev"), menu, "GameModePrev"),
			Button(new GameObject("GameModeNext"), menu, "GameModeNext"),
			Button(m.gButton_Easy, menu, "StartEasy"),
			Button(m.gButton_Norm, menu, "StartNormal"),
			Button(m.gButton_Hard, menu, "StartHard"));
		Under(desc, m.gLabel_modeTitle, m.gLabel_modeDescription);
		Under(m.guiPanel_GamePlayed, m.gLabel_PlayedDone,
			Button(m.gButton_GameCenterPlayed, menu, "GameCenterPressed"),
			Button(new GameObject("ShowLoopingScores"), menu, "ShowLoopingScores", On(main, scores), Off(m.guiPanel_GamePlayed)));
		Under(options, m.gLabel_OpsDone,
			Button(new GameObject("OptionPanelDone"), menu, "OptionPanelDone", On(main, scores), Off(options, content)));
		Under(content, m.gLabel_Quality, m.gLabel_Camera, m.gLabel_Music, m.gLabel_Volume, m.gLabel_OpsCredits, m.gLabel_OpsGamepad,
			m.gSlider_Volume, m.gPop_CamerShake, m.gPop_Music, m.gPop_Quality,
			Button(m.gButton_Gamepad, menu, "UpdateGamepadDetails", On(pad), Off(options, content)));
		Under(pad, m.gLabel_GamePadDone, m.gLabel_Movement, m.gLabel_Firing, m.gLabel_MoveDesc, m.gLabel_FireDesc, m.gLabel_GamepadTitle,
			Button(m.gButton_Rescan, menu, "RescanGamepad"),
			Button(new GameObject("GamepadDone"), menu, null, On(options, content), Off(pad)));
		Under(m.guiPanel_Credits, m.gLabel_CreditDone);
		Under(m.guiPanel_RateButtons,
			Button(new GameObject("RateAskLater"), menu, "RateAskLater"),
			Button(new GameObject("RateDontAsk"), menu, "RateDontAsk"),
			Button(new GameObject("RateNow"), menu, "RateNow"));
		Under(m.guiPanel_QuitButton, Button(new GameObject("QuitGame"), menu, "QuitGame"));
		Button(m.guiHelper_ShowRate, menu, null, On(m.guiPanel_RateButtons, desc));
		Button(m.guiHelper_RateDone, menu, null, On(main, scores), Off(m.guiPanel_RateButtons, desc));
	}

	static void Countdown()
	{
		// Several scripts find this object by the name GlobalManager: bonusPickup for the
		// multiplier, js_timedTargetCreator for spawn positions, and smartBombScript for this
		// explosion pool.
		GameObject manager = Make("GlobalManager", null, typeof(GlobalTargetManagerScript), typeof(explosionPoolManager), typeof(bonusPoolManager), typeof(ingameLabelPoolManager));
		manager.GetComponent<explosionPoolManager>().prefabToPool = Explosion();
		GameObject bonus = Engine.Prefab(Make("bonus", null, typeof(Renderer), typeof(Collider), typeof(bonusPickup)));
		bonus.renderer.enabled = false;
		bonus.GetComponent<Collider>().radius = 8;
		manager.GetComponent<bonusPoolManager>().prefabToPool = bonus;
		GameObject label = Engine.Prefab(Make("textLabel", null, typeof(Renderer), typeof(exSpriteFont), typeof(scorePointSprite)));
		label.renderer.enabled = false;
		manager.GetComponent<ingameLabelPoolManager>().prefabToPool = label;
		new GameObject("OnScreenTargets");
		new GameObject("OffScreenTargets");

		GameObject ship = Make("hoverShip", null, typeof(Renderer), typeof(Collider), typeof(playerMainScript));
		// bonusPickup.OnTriggerEnter counts only a collider tagged Player, so pickups work only
		// for this ship.
		ship.tag = "Player";
		ship.GetComponent<Collider>().radius = 10;
		playerMainScript player = ship.GetComponent<playerMainScript>();
		player.shield = Make("shield", ship.transform, typeof(Renderer));
		// The shield stays off until playerMainScript.ActivateShield turns it on for shieldTime
		// seconds, 3 by default.
		player.shield.active = false;
		GameObject shot = Engine.Prefab(Make("projectile", null, typeof(Renderer), typeof(Collider), typeof(projectileScript)));
		shot.GetComponent<Collider>().radius = 3;
		player.projectilePrefab = shot.transform;
		GameObject proximity = Make("proximity", ship.transform, typeof(Collider));
		proximity.tag = "playerProximity";
		proximity.GetComponent<Collider>().radius = 120;

		GameObject controls = Make("inputControllers", null, typeof(inputPlatformHandler), typeof(inputDesktop), typeof(inputTouchJoypad), typeof(inputXperia), typeof(inputControllerPad), typeof(inputZeemote));
		inputPlatformHandler handler = controls.GetComponent<inputPlatformHandler>();
		handler.leftstick = Make("leftstick", null, typeof(Renderer));
		handler.rightstick = Make("rightstick", null, typeof(Renderer));
		inputTouchJoypad touch = controls.GetComponent<inputTouchJoypad>();
		touch.leftPad = Make("leftPad", null, typeof(Renderer), typeof(exSprite), typeof(exScreenPosition));
		touch.rightPad = Make("rightPad", null, typeof(Renderer), typeof(exSprite), typeof(exScreenPosition));
		Make("UICamera", null, typeof(Camera));
		GameObject quit = Make("HUD_QuitButton", null, typeof(Renderer), typeof(exSprite), typeof(exScreenPosition));
		quit.GetComponent<exSprite>().width = 128;
		quit.GetComponent<exScreenPosition>().x = 400;
		quit.GetComponent<exScreenPosition>().y = 240;

		GameObject level = Make("countdown", null, typeof(countdown), typeof(js_timedTargetCreator));
		countdown c = level.GetComponent<countdown>();
		c.smartBomb = Engine.Prefab(Make("smartBomb", null, typeof(smartBombScript))).transform;
		c.gridEffects = new GameObject[] { Make("gridEffect0", null, typeof(Renderer)), Make("gridEffect1", null, typeof(Renderer)) };
		c.arenaModel = Make("arena", null, typeof(Renderer));
		c.flatMaterial = new Material();
		c.flatMaterial.name = "flat";
		js_timedTargetCreator creator = level.GetComponent<js_timedTargetCreator>();
		// The three target kinds share one template maker and differ only in hit points, score and
		// explosion size. The plain target takes 2 hits for 100 points, the burst gunship 6 hits
		// for 500.
		creator.targetPrefab = Target("target", 2, 100, 1);
		creator.missileHunterPrefab = Target("missileHunter", 4, 250, 1.5f);
		creator.burstGunshipPrefab = Target("burstGunship", 6, 500, 2);
	}

	static GameObject Explosion()
	{
		GameObject explosion = Engine.Prefab(Make("explosion", null, typeof(explosionFromPool), typeof(Light), typeof(AudioSource)));
		explosionFromPool e = explosion.GetComponent<explosionFromPool>();
		e.flarePrefab = Engine.Prefab(Make("flare", null, typeof(Renderer))).transform;
		e.fragmentPrefab = Engine.Prefab(Make("fragment", null, typeof(Renderer))).transform;
		e.shockwavePrefab = Engine.Prefab(Make("shockwave", null, typeof(Renderer))).transform;
		return explosion;
	}

	/// <summary>
	/// Every kind gets collider radius 10 whatever its explode size. All are flagged as win targets
	/// that can drop bonuses and show fragments and score labels.
	/// </summary>
	static Transform Target(string name, int hitPoints, int score, float size)
	{
		GameObject target = Engine.Prefab(Make(name, null, typeof(Renderer), typeof(Collider), typeof(Rigidbody), typeof(targetManager)));
		target.GetComponent<Collider>().radius = 10;
		targetManager t = target.GetComponent<targetManager>();
		t.hitPoints = hitPoints;
		t.scorePoints = score;
		t.explodeSize = size;
		t.showFragments = true;
		t.showScorePoints = true;
		t.canDropBonus = true;
		t.winTarget = true;
		return target.transform;
	}

	/// <summary>
	/// Components are added in the given order, then the parent is set; a null parent leaves the
	/// object at the top of the hierarchy.
	/// </summary>
	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (Type type in components) go.AddComponent(type);
		go.transform.parent = parent;
		return go;
	}

	static void Receive(MonoBehaviour widget, GameObject receiver, string function)
	{
		// Anything that is not a UISlider is cast to UIPopupList, so another widget type throws
		// InvalidCastException.
		if (widget is UISlider) { ((UISlider)widget).eventReceiver = receiver; ((UISlider)widget).functionName = function; }
		else { ((UIPopupList)widget).eventReceiver = receiver; ((UIPopupList)widget).functionName = function; }
	}

	static void Under(GameObject panel, params object[] children)
	{
		// Each child may be a GameObject or any Component, in which case its GameObject is moved;
		// other types throw on the cast.
		foreach (object child in children)
			(child as GameObject ?? ((Component)child).gameObject).transform.parent = panel.transform;
	}

	static (GameObject[], bool) On(params GameObject[] panels) { return (panels, true); }
	static (GameObject[], bool) Off(params GameObject[] panels) { return (panels, false); }

	// A tap first switches panels, as UIButtonActivate does, then sends the handler to the menu.
	static GameObject Button(GameObject button, GameObject menu, string handler, params (GameObject[] panels, bool state)[] switches)
	{
		// Naming the button after its handler lets "click UpdateModeText" find it with
		// GameObject.Find; a null handler keeps the given name.
		if (handler != null) button.name = handler;
		foreach ((GameObject[] panels, bool state) s in switches)
			foreach (GameObject panel in s.panels)
			{
				// One UIButtonActivate is added per panel: On(mode, desc) with Off(main, scores)
				// adds four, two turning panels on and two turning them off.
				UIButtonActivate a = button.AddComponent<UIButtonActivate>();
				a.target = panel;
				a.state = s.state;
			}
		if (handler != null)
		{
			UIButtonMessage message = button.AddComponent<UIButtonMessage>();
			message.target = menu;
			message.functionName = handler;
		}
		return button;
	}

	// A line that cannot be carried out says why in one line, and the run goes on.
	public static void Command(string line)
	{
		// Runs of spaces collapse, so doubled spaces between words still parse; a blank or
		// all-space line does nothing.
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// Each failure becomes one line of output. A missing word gives IndexOutOfRangeException,
		// and a missing component a NullReferenceException: "slide menu 0.5" on an object without
		// a UISlider prints "menu is no slider". Bad numbers or enum names print the parser's
		// message.
		try { Carry(w); }
		catch (IndexOutOfRangeException) { Console.WriteLine("Missing or out-of-range argument: " + line); }
		catch (NullReferenceException) { Console.WriteLine(w[1] + " is no " + (w[0] == "select" ? "popup list" : w[0] == "slide" ? "slider" : "attached controller")); }
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException) { Console.WriteLine(e.Message); }
	}

	static void Carry(string[] w)
	{
		// Looked up for every command with a second word, but used only by click, select, slide
		// and send, after the first switch.
		GameObject named = w.Length > 1 ? GameObject.Find(w[1]) : null;
		switch (w[0])
		{
		case "wait": Engine.Run(Number(w[1])); return;
		case "key":
			// Each key command replaces the whole set of held keys; "key" with no names releases
			// them all.
			Engine.keys.Clear();
			for (int i = 1; i < w.Length; i++) Engine.keys.Add(w[i]);
			return;
		case "touch":
		case "rear":
			System.Collections.Generic.List<Touch> touches = w[0] == "touch" ? Engine.touches : Engine.rearTouches;
			int id = int.Parse(w[1]);
			// A finger id keeps a single entry: "touch 0 Began 10 20" then "touch 0 Moved 30 20"
			// leaves one touch, now Moved at (30, 20). Phase names ignore case.
			touches.RemoveAll(t => t.fingerId == id);
			touches.Add(new Touch(id, (TouchPhase)Enum.Parse(typeof(TouchPhase), w[2], true), new Vector2(Number(w[3]), Number(w[4]))));
			return;
		case "controller": ZeemoteInput.Attach(w[1], int.Parse(w[2])); return;
		case "stick": ZeemoteInput.Move(w[1], int.Parse(w[2]), Number(w[3]), Number(w[4])); return;
		case "button": ZeemoteInput.Press(w[1], int.Parse(w[2]), w[3] == "1"); return;
		case "drop": ZeemoteInput.Drop(w[1]); return;
		case "show": Console.Write(Engine.Describe()); return;
		}
		// Commands outside the first switch are rejected here unless they act on a named object,
		// which must then be found.
		if (w[0] != "click" && w[0] != "select" && w[0] != "slide" && w[0] != "send") Console.WriteLine("Unknown command " + w[0]);
		else if (named == null) Console.WriteLine("No active object named " + (w.Length > 1 ? w[1] : ""));
		else switch (w[0])
		{
		case "click": named.SendMessage("OnClick"); break;
		case "select": named.GetComponent<UIPopupList>().selection = w[2]; break;
		case "slide": named.GetComponent<UISlider>().sliderValue = Number(w[2]); break;
		case "send":
			// A fourth word is passed as a typed value chosen by Value; without one, the message
			// carries no argument.
			if (w.Length > 3) named.SendMessage(w[2], Value(w[3]));
			else named.SendMessage(w[2]);
			break;
		}
	}

	/// <summary>
	/// Uses the invariant culture, so "0.5" reads as a half whatever the machine's locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static object Value(string s)
	{
		bool b;
		int i;
		float f;
		// Tried in order bool, int, float, then string: "True" gives a bool, "3" an int, "2.5" a
		// float, and "abc" stays a string.
		if (bool.TryParse(s, out b)) return b;
		if (int.TryParse(s, out i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		return s;
	}
}
