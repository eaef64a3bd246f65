using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's hover ship: the input scripts steer it and fire through these calls, and Update
/// moves it. Sits on "hoverShip" (tag Player).
/// </summary>
[Serializable]
public class playerMainScript : MonoBehaviour
{
	public Transform projectilePrefab;
	public GameObject shield;
	public float speed = 100;
	public float fireRate = 0.15f;
	public float shieldTime = 3;

	private Transform myTransform;
	private float forwardBack;
	private float leftRight;
	private Vector3 angleMove;
	private float nextFire;
	private bool pauseDisabled;

	public void Awake()
	{
		myTransform = transform;
	}

	public void Update()
	{
		Vector3 move = new Vector3(-leftRight, 0, forwardBack) + angleMove;
		myTransform.position = myTransform.position + move * (speed * Time.deltaTime);
	}

	public void MoveForwardBack(float amount)
	{
		forwardBack = amount;
	}

	// +1 is left (-x).
	public void MoveLeftRight(float amount)
	{
		leftRight = amount;
	}

	// Degrees from +z toward +x; force 0..50 scales the speed. An angle of -999 stops.
	public void MoveAngle(float angle, float force)
	{
		if (angle == -999)
		{
			angleMove = Vector3.zero;
			return;
		}
		angleMove = Quaternion.Euler(0, angle, 0) * Vector3.forward * (force / 50);
		MoveAngle(angle);
	}

	public void MoveAngle(float angle)
	{
		myTransform.rotation = Quaternion.Euler(0, angle, 0);
	}

	public void FireProjectile(float angle)
	{
		if (Time.time < nextFire) return;
		nextFire = Time.time + fireRate;
		Instantiate(projectilePrefab, myTransform.position, Quaternion.Euler(0, angle, 0));
	}

	public void FireProjectile(float x, float y)
	{
		FireProjectile(Mathf.Atan2(x, y) * Mathf.Rad2Deg);
	}

	public void ActivateShield()
	{
		shield.SetActiveRecursively(true);
		StopCoroutine("ShieldTimer");
		StartCoroutine("ShieldTimer");
	}

	public IEnumerator ShieldTimer()
	{
		yield return new WaitForSeconds(shieldTime);
		shield.SetActiveRecursively(false);
	}

	public void DisablePause(bool disable)
	{
		pauseDisabled = disable;
	}

	// Leaving the app pauses the game; the touch controls' quit button and back key act on it.
	public void OnApplicationPause(bool pause)
	{
		if (pause && !pauseDisabled) Time.timeScale = 0;
	}
}
