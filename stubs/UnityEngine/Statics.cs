// Stand-in for the game engine's static services (Time, Screen, Input, AndroidInput, Application,
// Debug, PlayerPrefs, Resources, ...): they read and write the state that Engine, the host's
// handle, keeps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public enum ScreenOrientation { AutoRotation }

	public static class Screen
	{
		public static int width { get { return Engine.screenWidth; } }
		public static int height { get { return Engine.screenHeight; } }
		public static ScreenOrientation orientation;
		public static int sleepTimeout;
	}

	public enum KeyCode { Escape, Home, Menu }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		int id;
		TouchPhase touchPhase;
		Vector2 touchPosition;
		public Touch(int fingerId, TouchPhase phase, Vector2 position) { id = fingerId; touchPhase = phase; touchPosition = position; }
		public int fingerId { get { return id; } }
		public TouchPhase phase { get { return touchPhase; } }
		public Vector2 position { get { return touchPosition; } }
	}

	public static class Input
	{
		public static bool GetKey(string name) { return Engine.keys.Contains(name); }
		public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key.ToString().ToLowerInvariant()); }
		public static Touch[] touches { get { return Engine.touches.ToArray(); } }
		public static int touchCount { get { return Engine.touches.Count; } }
	}

	// The rear touchpad of the Xperia Play.
	public static class AndroidInput
	{
		public static int touchCountSecondary { get { return Engine.rearTouches.Count; } }
		public static Touch GetSecondaryTouch(int index) { return Engine.rearTouches[index]; }
		public static int secondaryTouchWidth { get { return Engine.rearWidth; } }
		public static int secondaryTouchHeight { get { return Engine.rearHeight; } }
	}

	public enum RuntimePlatform { OSXEditor, WindowsPlayer, IPhonePlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform { get { return Engine.platform; } }

		// At the end of the frame; a level missing from the build changes nothing.
		public static void LoadLevel(string name)
		{
			if (Engine.HasLevel(name)) Engine.QueueLevel(name);
			else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		/// <summary>
		/// This only raises Engine's quit flag, which stops Engine.Run; unlike the engine, no
		/// OnApplicationQuit is sent until the host calls Engine.Quit.
		/// </summary>
		public static void Quit() { Engine.quit = true; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return Engine.deviceModel; } }
	}

	public static class Debug
	{
		/// <summary>
		/// This is always true, whereas the engine's is true only in the editor and in development
		/// builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int wakeFrame;
		internal float wakeTime;
		internal Coroutine waitFor;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class QualitySettings
	{
		public static string[] names = { "Low", "Medium", "Normal", "High", "Ultra" };
	}

	// Kept in a file in the working directory: read at first use, written by Save.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values()
		{
			if (values == null)
			{
				values = new Dictionary<string, string>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						int at = line.IndexOf('=');
						if (at > 0) values[line.Substring(0, at)] = line.Substring(at + 1);
					}
			}
			return values;
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			// A key saved by SetFloat with a fraction makes int.Parse throw here, where the engine
			// returns the default for a key of another type.
			return Values().TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			return Values().TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value) { Values()[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values()[key] = value.ToString("R", CultureInfo.InvariantCulture); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values()) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(file, lines);
		}

		internal static void Reset(bool keepFile)
		{
			values = null;
			if (!keepFile) File.Delete(file);
		}
	}

	public static class Resources
	{
		// A text file in the Resources folder beside the build, named without its extension.
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string[] found = Directory.Exists(dir) ? Directory.GetFiles(dir, path + ".*") : new string[0];
			// Any file comes back as a TextAsset of its text, while the engine loads assets of
			// every kind.
			return found.Length == 0 ? null : new TextAsset { text = File.ReadAllText(found[0]), name = path };
		}
	}
}
