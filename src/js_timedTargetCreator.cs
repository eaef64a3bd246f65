/*
 * Spawns targets through three coroutines that StartSpawning begins and StopSpawning ends. Each
 * coroutine places copies of its prefab at GlobalTargetManagerScript.GetRandomPosition, so the
 * manager's bounding area must be set first. The Set methods only store numbers. The main spawn
 * loop rereads them each round, while the missile hunter and burst gunship loops run only while
 * their interval is above zero.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Spawns targets at random spots of the play area on a timer that speeds up as spawning goes on,
/// with missile hunters and burst gunships on their own intervals. Sits beside countdown.
/// </summary>
[Serializable]
public class js_timedTargetCreator : MonoBehaviour
{
	public Transform targetPrefab;
	public Transform missileHunterPrefab;
	public Transform burstGunshipPrefab;

	private int spawnMin = 1;
	private int spawnMax = 3;
	private int spawnMaxDepleted = 4;
	private int missileHunterMin;
	private int missileHunterMax;
	private float missileHunterInterval;
	private int burstGunshipMin;
	private int burstGunshipMax;
	private float burstGunshipInterval;
	private float spawnWaitBase = 10;
	private float spawnWaitRandom = 5;
	private float depletedWait = 1;
	private float depletionTime = 30;

	private GlobalTargetManagerScript globalTargetManager;

	public void Awake()
	{
		globalTargetManager = (GlobalTargetManagerScript)GameObject.Find("GlobalManager").GetComponent(typeof(GlobalTargetManagerScript));
	}

	public void SetSpawnNumbers(int min, int max, int maxDepleted)
	{
		spawnMin = min;
		spawnMax = max;
		spawnMaxDepleted = maxDepleted;
	}

	public void SetMissileHunterTimes(int min, int max, float interval)
	{
		missileHunterMin = min;
		missileHunterMax = max;
		missileHunterInterval = interval;
	}

	public void SetBurstGunshipHunterTimes(int min, int max, float interval)
	{
		burstGunshipMin = min;
		burstGunshipMax = max;
		burstGunshipInterval = interval;
	}

	public void SetSpawnTimes(float waitBase, float waitRandom, float depletedWaitBase, float depletionSeconds)
	{
		spawnWaitBase = waitBase;
		spawnWaitRandom = waitRandom;
		depletedWait = depletedWaitBase;
		depletionTime = depletionSeconds;
	}

	public void StartSpawning()
	{
		StartCoroutine("SpawnTargets");
		StartCoroutine("SpawnMissileHunters");
		StartCoroutine("SpawnBurstGunships");
	}

	public void StopSpawning()
	{
		StopCoroutine("SpawnTargets");
		StopCoroutine("SpawnMissileHunters");
		StopCoroutine("SpawnBurstGunships");
	}

	// The wait base and the swarm's maximum slide to their depleted values over depletionTime.
	public IEnumerator SpawnTargets()
	{
		float started = Time.time;
		for (;;)
		{
			// Mathf.Lerp clamps its factor to 0..1, so the values stop changing once depletionTime
			// has passed. With the defaults at 15 seconds, depletion is 0.5, the maximum is
			// (int)3.5 = 3, and the wait is 5.5 seconds plus 0 to 5 random. From 30 seconds on, at
			// most 4 targets appear every 1 to 6 seconds.
			float depletion = (Time.time - started) / depletionTime;
			// The first batch appears at once; the wait comes after each batch.
			CreateTargets(targetPrefab, spawnMin, (int)Mathf.Lerp(spawnMax, spawnMaxDepleted, depletion));
			yield return new WaitForSeconds(Mathf.Lerp(spawnWaitBase, depletedWait, depletion) + UnityEngine.Random.Range(0, spawnWaitRandom));
		}
	}

	public IEnumerator SpawnMissileHunters()
	{
		// Unlike the main loop, these loops wait before their first batch. An interval of zero
		// when StartSpawning runs ends the coroutine at once.
		while (missileHunterInterval > 0)
		{
			yield return new WaitForSeconds(missileHunterInterval);
			CreateTargets(missileHunterPrefab, missileHunterMin, missileHunterMax);
		}
	}

	public IEnumerator SpawnBurstGunships()
	{
		while (burstGunshipInterval > 0)
		{
			yield return new WaitForSeconds(burstGunshipInterval);
			CreateTargets(burstGunshipPrefab, burstGunshipMin, burstGunshipMax);
		}
	}

	private void CreateTargets(Transform prefab, int min, int max)
	{
		// Integer Random.Range excludes its maximum, hence max + 1: min 1 and max 3 give 1, 2 or 3
		// targets.
		int count = UnityEngine.Random.Range(min, max + 1);
		for (int i = 0; i < count; i++)
			Instantiate(prefab, globalTargetManager.GetRandomPosition(), Quaternion.identity);
	}
}
