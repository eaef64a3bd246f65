/*
 * Finds and connects up to two plugin gamepads, assigns one to movement and one to firing, and
 * reports which controller ID and joystick index serves each role. InitControllers sets up the
 * plugin on its first call and runs FindControllers. On later calls it checks the assigned
 * controllers and calls DisconnectThenFind after an unexpected disconnect. All connection state is
 * static, so every instance shares it, and Awake keeps the object alive across scene loads. While
 * FindControllers holds scanLock, a second scan or a disconnect pass exits at once.
 */
using System.Collections;
using System;
using UnityEngine;

[Serializable]
public class gamepadManager : MonoBehaviour
{
	/// <summary>
	/// Set when plugin setup succeeds; InitControllers uses it to choose between first-time setup
	/// and a connection check.
	/// </summary>
	[NonSerialized
	]
	private static bool controllerSupport;

	/// <summary>
	/// Plugin controller IDs for movement and firing, -1 when unassigned; a single two-stick pad
	/// puts the same ID in both.
	/// </summary>
	[NonSerialized
	]
	private static int controllerMove = -1;

	[NonSerialized
	]
	private static int controllerFire = -1;

	/// <summary>
	/// Positions in controllerNames of the assigned controllers, used only for name lookup; -1 when
	/// unassigned.
	/// </summary>
	[NonSerialized
	]
	private static int controllerMoveIdx = -1;

	[NonSerialized
	]
	private static int controllerFireIdx = -1;

	/// <summary>
	/// Joystick index on the assigned controller: 0 and 1 on a two-stick pad, 0 on each of two
	/// one-stick pads.
	/// </summary>
	[NonSerialized
	]
	private static int stickMove = -1;

	[NonSerialized
	]
	private static int stickFire = -1;

	[NonSerialized
	]
	private static string[] controllerNames;

	[NonSerialized
	]
	private static bool useGamepad;

	[NonSerialized
	]
	private static bool backgroundScan;

	[NonSerialized
	]
	private static bool scanLock;

	private globalSettings globSettings;

	public gamepadManager()
	{
	}

	public virtual void Awake()
	{
		DontDestroyOnLoad(this);
	}

	public virtual void Start()
	{
		globSettings = ((globalSettings)(((globalSettings)(FindObjectOfType(typeof(globalSettings))))).GetComponent(typeof(globalSettings)));
		// The plugin is set up only when the settings' device check is false; otherwise the
		// controller slots stay at -1.
		if (!globSettings.IsXperiaDevice())
		{
			StartCoroutine("InitControllers");
		}
		else if (Debug.isDebugBuild) Debug.Log("Xperia detected - won't init Zeemote plugin");
	}

	public virtual void InitControllers()
	{
		if (!controllerSupport)
		{
			controllerSupport = ZeemoteInput.SetupPlugin();
			if (controllerSupport) StartCoroutine_Auto(FindControllers(null));
		}
		else
		{
			if (Debug.isDebugBuild) Debug.Log("Checking controllers still connected");
			// A slot at -1 has no controller, so it is never treated as disconnected.
			bool unexpectedDisc1 = false;
			bool unexpectedDisc2 = false;
			if (controllerMove != -1) unexpectedDisc1 = ZeemoteInput.IsUnexpectedDisconnect(controllerMove);
			if (controllerFire != -1) unexpectedDisc2 = ZeemoteInput.IsUnexpectedDisconnect(controllerFire);
			if (unexpectedDisc2 || unexpectedDisc1)
			{
				if (Debug.isDebugBuild) Debug.Log("Controller was disconnected unexpectedly..");
				StartCoroutine_Auto(DisconnectThenFind(null));
			}
		}
	}

	public virtual IEnumerator FindControllers(GameObject notifier)
	{
		{
			// A scan already in progress makes this one return with no work, and the notifier gets
			// no message.
			if (scanLock) yield break;
			scanLock = true;
			int controllerID = 0;
			string debugString = null;
			if (Debug.isDebugBuild) Debug.Log("Looking for controllers...");
			int numControllers = ZeemoteInput.FindAvailableControllers();
			if (Debug.isDebugBuild) Debug.Log("Number of controllers found: " + numControllers);
			if (numControllers != 0)
			{
				if (Debug.isDebugBuild) Debug.Log("Found: " + numControllers + " controllers");
				controllerNames = ZeemoteInput.GetControllerNameList();
				for (int loop = 0; loop < numControllers; loop++)
				{
					// IDs start at 1 and rise with each list position whether or not the connect
					// works, so the third listed controller connects as ID 3.
					controllerID++;
					if (Debug.isDebugBuild) Debug.Log("Found controller: " + controllerNames[loop]);
					YieldInstruction conResult = ZeemoteInput.ConnectControllerAsync(controllerID, loop);
					// A null result from the async connect skips that controller, including the
					// error check.
					if (conResult != null)
					{
						yield return conResult;
						if (ZeemoteInput.GetError(controllerID) == 0)
						{
							int buttonCount = ZeemoteInput.GetButtonCount(controllerID);
							int joystickCount = ZeemoteInput.GetJoystickCount(controllerID);
							if (Debug.isDebugBuild) Debug.Log("Number of buttons : " + buttonCount + "\nNumber of joysticks : " + joystickCount);
							// With a one-stick pad listed first and a two-stick pad second, the
							// first takes movement as ID 1, stick 0. The second then overwrites
							// both slots with ID 2, sticks 0 and 1, and ends the loop.
							if (joystickCount == 2)
							{
								controllerMove = controllerID;
								controllerFire = controllerID;
								controllerMoveIdx = loop;
								controllerFireIdx = loop;
								stickMove = 0;
								stickFire = 1;
								useGamepad = true;
								break;
							}
							if (joystickCount == 1)
							{
								useGamepad = true;
								if (controllerMove == -1)
								{
									controllerMove = controllerID;
									controllerMoveIdx = loop;
									stickMove = 0;
								}
								else
								{
									controllerFire = controllerID;
									controllerFireIdx = loop;
									stickFire = 0;
									break;
								}
							}
						}
						else if (Debug.isDebugBuild) Debug.LogWarning("Error connecting to controller!");
					}
				}
			}
			if (Debug.isDebugBuild)
			{
				debugString = "Controller config result:" + "\nMovement Controller: " + controllerMove + " Joystick: " + stickMove;
				// A name is appended only when its index is set, because -1 is not a valid array
				// index.
				if (controllerMoveIdx != -1) debugString += "(" + controllerNames[controllerMoveIdx] + ")";
				debugString += "\nFiring   Controller: " + controllerFire + " Joystick: " + stickFire;
				if (controllerFireIdx != -1) debugString += "(" + controllerNames[controllerFireIdx] + ")";
				Debug.Log(debugString);
			}
			// Once movement is assigned, the background retry has nothing left to do.
			if (controllerMove != -1) StopBackgroundScan();
			// The notifier is messaged only after the slots are final, so it can read the new
			// assignment.
			if (notifier != null)
			{
				notifier.SendMessage("UpdateGamepadDetails");
			}
			scanLock = false;
		}
	}

	public virtual void OnApplicationQuit()
	{
		StopBackgroundScan();
		// Without plugin support there is nothing to disconnect or clean up.
		if (!controllerSupport) return;
		StartCoroutine_Auto(DisconnectControllers());
		ZeemoteInput.CleanupPlugin();
	}

	public virtual IEnumerator DisconnectControllers()
	{
		{
			// While a scan holds scanLock, this pass is skipped entirely and the slots keep their
			// values.
			if (scanLock) yield break;
			if (Debug.isDebugBuild) Debug.Log("Disconnecting Controllers...");
			YieldInstruction conResult = null;
			if (controllerMove != -1)
			{
				conResult = ZeemoteInput.DisconnectControllerAsync(controllerMove);
				if (conResult != null)
				{
					yield return conResult;
					if (ZeemoteInput.GetError(controllerMove) != 0 && Debug.isDebugBuild) Debug.LogWarning("Error disconnecting controller");
				}
			}
			if (controllerFire != -1)
			{
				conResult = ZeemoteInput.DisconnectControllerAsync(controllerFire);
				if (conResult != null)
				{
					yield return conResult;
					if (ZeemoteInput.GetError(controllerFire) != 0 && Debug.isDebugBuild) Debug.LogWarning("Error disconnecting controller");
				}
			}
			// Every slot is reset to -1 and the gamepad is off, even if a disconnect reported an
			// error.
			useGamepad = false;
			controllerMove = -1;
			controllerFire = -1;
			controllerMoveIdx = -1;
			controllerFireIdx = -1;
			stickMove = -1;
			stickFire = -1;
		}
	}

	public virtual void Rescan(GameObject notifier)
	{
		// Stopping the background loop first keeps it from starting its own disconnect and scan
		// alongside this one.
		StopBackgroundScan();
		StartCoroutine_Auto(DisconnectThenFind(notifier));
	}

	public virtual IEnumerator DisconnectThenFind(GameObject notifier)
	{
		// The scan waits for the disconnect, so the reset to -1 can't land on what the scan found.
		yield return StartCoroutine_Auto(DisconnectControllers());
		StartCoroutine_Auto(FindControllers(notifier));
	}

	public virtual IEnumerator BackgroundScan()
	{
		// Each pass waits 30 s, releases any connections, waits 2 s and then starts a scan. The
		// loop ends once a scan has assigned movement, or when StopBackgroundScan stops it by
		// name.
		while (controllerMove == -1)
		{
			yield return new WaitForSeconds(((float)30));
			StartCoroutine_Auto(DisconnectControllers());
			yield return new WaitForSeconds(((float)2));
			StartCoroutine_Auto(FindControllers(null));
		}
		if (Debug.isDebugBuild) Debug.Log("GamePad BackgroundScan ending");
	}

	public virtual void DoBackgroundScan()
	{
		// The flag keeps at most one BackgroundScan running; StopBackgroundScan clears it.
		if (!backgroundScan)
		{
			if (Debug.isDebugBuild) Debug.Log("Starting background controller scan");
			backgroundScan = true;
			StartCoroutine("BackgroundScan");
		}
	}

	public virtual void StopBackgroundScan()
	{
		bool b = (true);
		if (backgroundScan == b)
		{
			if (Debug.isDebugBuild) Debug.Log("Stopping background controller scan");
			backgroundScan = false;
			StopCoroutine("BackgroundScan");
		}
	}

	public virtual bool GamepadEnabled()
	{
		return useGamepad;
	}

	public virtual int GetControllerMove()
	{
		return controllerMove;
	}

	public virtual String GetControllerNameMove()
	{
		// This call needs a scan to have assigned the slot first; until then the index is -1.
		return controllerNames[controllerMoveIdx];
	}

	public virtual String GetControllerNameFire()
	{
		return controllerNames[controllerFireIdx];
	}

	public virtual int GetControllerFire()
	{
		return controllerFire;
	}

	public virtual int GetStickMove()
	{
		return stickMove;
	}

	public virtual int GetStickFire()
	{
		return stickFire;
	}

	public virtual void Main()
	{
	}
}
