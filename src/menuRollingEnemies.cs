/*
 * Awake stores the component in a static field, so the static Start and Stop calls act on the
 * latest one to wake and fail before any has. While rolling, Update moves every ship along +x and
 * spins it. ExplodeShips sets off a pooled explosion at a random ship once a second.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The menu's background: ships that roll across while started, with pooled explosions going off at
/// them while explosions are started. The menu drives it through the static calls.
/// </summary>
[Serializable]
public class menuRollingEnemies : MonoBehaviour
{
	public Transform[] ships;
	public float speed = 60;
	public float leftEdge = -300;
	public float rightEdge = 300;

	[NonSerialized]
	private static menuRollingEnemies instance;
	private bool rolling;
	private explosionPoolManager explosionManager;

	public void Awake()
	{
		instance = this;
		explosionManager = (explosionPoolManager)GetComponent(typeof(explosionPoolManager));
	}

	public static void StartShips()
	{
		instance.rolling = true;
		foreach (Transform ship in instance.ships)
			ship.gameObject.SetActiveRecursively(true);
	}

	public static void StopShips()
	{
		instance.rolling = false;
		foreach (Transform ship in instance.ships)
			ship.gameObject.SetActiveRecursively(false);
	}

	public static void StartExplosions()
	{
		// Stopping first keeps repeated StartExplosions calls from running two explosion loops.
		instance.StopCoroutine("ExplodeShips");
		instance.StartCoroutine("ExplodeShips");
	}

	public static void StopExplosions()
	{
		instance.StopCoroutine("ExplodeShips");
	}

	public void Update()
	{
		if (!rolling) return;
		foreach (Transform ship in ships)
		{
			// Subtracting Vector3.left moves the ship toward +x. At speed 60, a ship that passes x
			// 300 jumps back to -300 with y and z kept, a lap of about 10 seconds.
			ship.position = ship.position - Vector3.left * (speed * Time.deltaTime);
			ship.Rotate(new Vector3(0, 0, 90 * Time.deltaTime));
			if (ship.position.x > rightEdge)
				ship.position = new Vector3(leftEdge, ship.position.y, ship.position.z);
		}
	}

	public IEnumerator ExplodeShips()
	{
		for (;;)
		{
			yield return new WaitForSeconds(1);
			Transform ship = ships[UnityEngine.Random.Range(0, ships.Length)];
			explosionManager.CreateExplosion(1, ship.position, ship.rotation, true);
		}
	}
}
