// The host: does the engine's part for the game's scripts. Boots the persistent settings object,
// opens the main menu and reads commands, one a line, from standard input.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--platform") Engine.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]);
			if (args[i] == "--device") Engine.deviceModel = args[i + 1];
		}
		Scenes.Register();
		Scenes.Boot();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Scenes.Command(line);
		Engine.Quit();
	}
}
