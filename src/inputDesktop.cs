/*
 * Reads the keyboard each frame and drives the playerMainScript on the Player-tagged object. The
 * arrow keys or I/K/J/L move the player, and W/A/S/D fire. A released movement axis sends a single
 * zero instead of one on every idle frame.
 */
using System;
using UnityEngine;

[Serializable]
public class inputDesktop : MonoBehaviour
{
	private playerMainScript control;

	public inputDesktop()
	{
		fireRate = 0.6f;
	}

	public virtual void Start()
	{
		control = ((playerMainScript)((GameObject.FindWithTag("Player")).GetComponent(typeof(playerMainScript))));
	}

	public virtual void Update()
	{
		// Up wins over down and left over right when both are held. Each sentZero flag makes a
		// released axis send 0 once and then stay quiet until a key is pressed again.
		if (Input.GetKey("up") || Input.GetKey("i"))
		{
			control.MoveForwardBack(1.0F);
			sentZeroMoveUpDown = false;
		}
		else if (Input.GetKey("down") || Input.GetKey("k"))
		{
			control.MoveForwardBack(-1.0F);
			sentZeroMoveUpDown = false;
		}
		else if (!sentZeroMoveUpDown)
		{
			sentZeroMoveUpDown = true;
			control.MoveForwardBack(0.0F);
		}
		if (Input.GetKey("left") || Input.GetKey("j"))
		{
			control.MoveLeftRight(1.0F);
			sentZeroLeftRight = false;
		}
		else if (Input.GetKey("right") || Input.GetKey("l"))
		{
			control.MoveLeftRight(-1.0F);
			sentZeroLeftRight = false;
		}
		else if (!sentZeroLeftRight)
		{
			sentZeroLeftRight = true;
			control.MoveLeftRight(0.0F);
		}
		// Holding W and A gives yfire 1 and xfire 1, so FireProjectile(-1, 1) is called. Firing
		// repeats on every frame a fire key is held.
		if (Input.GetKey("w")) yfire = 1; else if (Input.GetKey("s")) yfire = -1; else yfire = 0;
		if (Input.GetKey("a")) xfire = 1; else if (Input.GetKey("d")) xfire = -1; else xfire = 0;
		if (yfire != 0 || xfire != 0) control.FireProjectile(-xfire, yfire);
	}

	private float nextFire;

	private float fireRate;

	private float xfire;

	private float yfire;

	private bool sentZeroMoveUpDown;

	private bool sentZeroLeftRight;

	private bool sentZeroFire;

	public virtual void Main()
	{
	}
}
