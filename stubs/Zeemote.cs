// Stand-in for the Zeemote gamepad plugin (a Bluetooth device): controllers are simulated ones that
// the host attaches, moves and can drop; discovery, connection and readings are computed from them.
using System.Collections.Generic;
using UnityEngine;

public static class ZeemoteInput
{
	class Controller
	{
		public string name;
		public int sticks;
		public float[] x = new float[2], y = new float[2];
		public bool[] buttons = new bool[4];
		public bool dropped;
	}

	static List<Controller> attached = new List<Controller>();
	static List<Controller> found = new List<Controller>();
	static Dictionary<int, Controller> connected = new Dictionary<int, Controller>();
	static Dictionary<int, int> errors = new Dictionary<int, int>();
	static Dictionary<int, Controller> connecting = new Dictionary<int, Controller>();
	static Dictionary<int, float> connectedAt = new Dictionary<int, float>();
	const float connectTime = 1;

	public static bool SetupPlugin() { return true; }

	public static void CleanupPlugin() { connected.Clear(); }

	public static int FindAvailableControllers()
	{
		found = new List<Controller>(attached);
		return found.Count;
	}

	public static string[] GetControllerNameList() { return found.ConvertAll(c => c.name).ToArray(); }

	// A connection takes a second to come up; null when there is no such controller to connect.
	public static YieldInstruction ConnectControllerAsync(int id, int index)
	{
		if (index < 0 || index >= found.Count) return null;
		connecting[id] = found[index];
		connectedAt[id] = Time.time + connectTime;
		return new WaitForSeconds(connectTime);
	}

	// Done by the next frame; null when that id is not connected.
	public static YieldInstruction DisconnectControllerAsync(int id)
	{
		Settle();
		if (!connected.Remove(id)) return null;
		errors[id] = 0;
		return new YieldInstruction();
	}

	static void Settle()
	{
		foreach (int id in new List<int>(connecting.Keys))
			if (Engine.Due(connectedAt[id]))
			{
				connected[id] = connecting[id];
				errors[id] = connecting[id].dropped ? 1 : 0;
				connecting.Remove(id);
			}
	}

	public static int GetError(int id)
	{
		Settle();
		return errors.ContainsKey(id) ? errors[id] : 0;
	}

	public static int GetButtonCount(int id) { return connected[id].buttons.Length; }
	public static int GetJoystickCount(int id) { return connected[id].sticks; }
	public static bool IsUnexpectedDisconnect(int id)
	{
		Settle();
		return connected.ContainsKey(id) && connected[id].dropped;
	}

	public static float GetX(int id, int stick) { return Live(id) ? connected[id].x[stick] : 0; }
	public static float GetY(int id, int stick) { return Live(id) ? connected[id].y[stick] : 0; }
	public static bool GetButton(int id, int button) { return Live(id) && connected[id].buttons[button]; }

	static bool Live(int id) { return connected.ContainsKey(id) && !connected[id].dropped; }

	// The host's side: attach, move, press and drop simulated controllers.
	public static void Attach(string name, int sticks) { attached.Add(new Controller { name = name, sticks = sticks }); }

	public static void Move(string name, int stick, float x, float y)
	{
		Controller c = Named(name);
		c.x[stick] = x;
		c.y[stick] = y;
	}

	public static void Press(string name, int button, bool down) { Named(name).buttons[button] = down; }

	public static void Drop(string name)
	{
		Controller c = Named(name);
		c.dropped = true;
		attached.Remove(c);
	}

	public static void Reset()
	{
		attached.Clear();
		found.Clear();
		connected.Clear();
		connecting.Clear();
		errors.Clear();
	}

	static Controller Named(string name) { return attached.Find(c => c.name == name); }
}
