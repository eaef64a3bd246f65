/*
 * Awake makes totalPool copies of prefabToPool, parented under this object, and
 * GetPoolObjectTransform hands them out in a ring. With the default of 10, calls return items 0
 * through 9, then item 0 again, so an item still in use can be handed out again.
 */
using System;
using UnityEngine;

/// <summary>
/// Fixed ring of hidden bonus pickups, handed out in order.
/// </summary>
[Serializable]
public class bonusPoolManager : MonoBehaviour
{
	private Transform[] transformPool;
	private int lastItem = -1;

	public int totalPool = 10;

	public GameObject prefabToPool;

	public void Awake()
	{
		Transform trans = transform;
		transformPool = new Transform[totalPool];
		for (int i = 0; i < totalPool; i++)
		{
			transformPool[i] = ((GameObject)Instantiate(prefabToPool, trans.position, trans.rotation)).transform;
			transformPool[i].parent = trans;
		}
	}

	public Transform GetPoolObjectTransform()
	{
		lastItem++;
		if (lastItem >= totalPool)
			lastItem = 0;
		return transformPool[lastItem];
	}
}
