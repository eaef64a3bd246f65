using System;
using UnityEngine;

/// <summary>
/// A pooled bonus: shown where a target dropped it; the player touching it raises the bonus
/// multiplier by one.
/// </summary>
[Serializable]
public class bonusPickup : MonoBehaviour
{
	private bool showing;

	public void ResetBonus()
	{
		showing = true;
		renderer.enabled = true;
	}

	public void OnTriggerEnter(Collider other)
	{
		if (!showing || !other.tag.Equals("Player")) return;
		((GlobalTargetManagerScript)GameObject.Find("GlobalManager").GetComponent(typeof(GlobalTargetManagerScript))).bonusMultiplier++;
		showing = false;
		renderer.enabled = false;
	}
}
