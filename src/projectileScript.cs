using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The ship's shot: flies forward, hits the first target it touches, and expires after a while.
/// </summary>
[Serializable]
public class projectileScript : MonoBehaviour
{
	public float speed = 300;
	public int damage = 1;
	public float lifeTime = 2;

	public IEnumerator Start()
	{
		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}

	public void Update()
	{
		transform.Translate(Vector3.forward * (speed * Time.deltaTime));
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent(typeof(targetManager)) == null) return;
		other.SendMessage("RegisterHit", damage);
		Destroy(gameObject);
	}
}
