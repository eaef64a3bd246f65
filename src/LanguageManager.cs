using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The menu's text, read from the English text file in Resources (one KEY=text a line) at first use.
/// </summary>
[Serializable]
public class LanguageManager
{
	[NonSerialized]
	private static Hashtable texts;

	public static string GetText(string key)
	{
		if (texts == null)
		{
			texts = new Hashtable();
			TextAsset file = (TextAsset)Resources.Load("english");
			foreach (string line in file.text.Split('\n'))
			{
				int split = line.IndexOf('=');
				if (split > 0) texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
			}
		}
		if (texts.ContainsKey(key)) return (string)texts[key];
		return key;
	}
}
