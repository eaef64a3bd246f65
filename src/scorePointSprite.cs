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

	public IEnumerator ShowScore(int score)
	{
		((exSpriteFont)GetComponent(typeof(exSpriteFont))).text = score.ToString();
		renderer.enabled = true;
		float hideTime = Time.time + showTime;
		while (Time.time < hideTime)
		{
			transform.position = transform.position + Vector3.up * (riseSpeed * Time.deltaTime);
			yield return null;
		}
		renderer.enabled = false;
	}
}
