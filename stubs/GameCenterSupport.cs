// Stand-in for the leaderboard sign-in service: signed out unless a test signs it in, it keeps the
// scores posted while signed in and prints them when the leaderboards are shown.
using System.Collections.Generic;
using UnityEngine;

public class GameCenterSupport : MonoBehaviour
{
	public bool signedIn;
	public List<KeyValuePair<string, int>> posted = new List<KeyValuePair<string, int>>();

	public void PostScore(int score, string leaderboard)
	{
		if (signedIn) posted.Add(new KeyValuePair<string, int>(leaderboard, score));
	}

	public bool CheckLoggedIn() { return signedIn; }

	public void DisplayLeaderboards()
	{
		if (!signedIn) Debug.Log("Leaderboards: not signed in");
		foreach (KeyValuePair<string, int> entry in posted) Debug.Log("Leaderboard " + entry.Key + ": " + entry.Value);
	}
}
