using System;
using UnityEngine;

/// <summary>
/// The smart bomb dropped when the clock runs out: one huge explosion and every target killed.
/// </summary>
[Serializable]
public class smartBombScript : MonoBehaviour
{
	public void ExplodeBomb(int size)
	{
		explosionPoolManager explosions = (explosionPoolManager)GameObject.Find("GlobalManager").GetComponent(typeof(explosionPoolManager));
		explosions.CreateFragExplosion(size, transform.position, transform.rotation, true);
		foreach (targetManager target in FindObjectsOfType(typeof(targetManager)))
			target.InstantKill();
		Destroy(gameObject);
	}
}
