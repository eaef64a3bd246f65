using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A floating score label from the label pool: shows the score, rises for a second, hides.
/// </summary>
[Serializable]
public class scorePointSprite : MonoBehaviour
{
	public float riseSpeed = 20;
	public float showTime = 1;
	// Counts the showings; an older one stops when a newer one takes the label over.
	private int showing;

	public IEnumerator ShowScore(int score)
	{
		int mine = ++showing;
		((exSpriteFont)GetComponent(typeof(exSpriteFont))).text = score.ToString();
		renderer.enabled = true;
		float hideTime = Time.time + showTime;
		while (Time.time < hideTime)
		{
			if (mine != showing) yield break;
			transform.position = transform.position + Vector3.up * (riseSpeed * Time.deltaTime);
			yield return null;
		}
		renderer.enabled = false;
	}
}
