/*
 * Empty component with no state and no input handling.
 */
using System;
using UnityEngine;

[Serializable]
public class inputControllerPad : MonoBehaviour
{
	public inputControllerPad()
	{
	}

	public virtual void Main()
	{
	}
}
