/*
 * Owns a fixed set of explosion effect instances and hands them out in strict rotation, so the
 * oldest one is reused even if its explosion is still playing. Awake builds the pool and calls
 * DoStaticInit on the first instance only. That one call fills the static settings and offset
 * table that all instances share, and it runs before any instance's Start builds its children. The
 * Create methods place the chosen instance's root and start its effect; they always return null.
 */
using UnityEngine;

[System.Serializable]
public class explosionPoolManager : MonoBehaviour
{
	private GameObject[] objectPool;
	private Transform[] transformPool;
	private explosionFromPool[] explosionObj;
	private int lastItem = -1;
	
	public int totalPool = 10;
	
	public GameObject prefabToPool;
	
	private bool poolEnabled;
	
	public void Awake()
	{
		Transform trans = transform;
		
		lastItem = -1;
		
		objectPool = new GameObject[totalPool];
		transformPool = new Transform[totalPool];
		explosionObj = new explosionFromPool[totalPool];
		
		for(int i = 0; i < objectPool.Length; i ++)
		{
			objectPool[i] = (GameObject)Instantiate(prefabToPool, trans.position, trans.rotation);
			transformPool[i] = objectPool[i].transform;
			transformPool[i].parent = trans;
			explosionObj[i] = (explosionFromPool)transformPool[i].GetComponent(typeof(explosionFromPool));
		}
		
		objectPool[0].SendMessage("DoStaticInit");
		
		poolEnabled = true;
	}
	
	public explosionFromPool GetPoolObject()
	{
		if(!poolEnabled)
			return null;
		
		// lastItem starts at -1, so the first request gets slot 0; GetPoolObject and both Create
		// methods advance this same counter.
		lastItem ++;
		
		if(lastItem >= totalPool)
			lastItem = 0;
		
		return explosionObj[lastItem];
	}
	
	public void OnDestroy()
	{
		poolEnabled = false;
		
		for(int i = 0; i < objectPool.Length; i ++)
		{
			Destroy(objectPool[i]);
			transformPool[i] = null;
		}
	}
	
	public object CreateExplosion(float size, Vector3 pos, Quaternion rot, bool playSound)
	{
		if(!poolEnabled)
			return null;
		
		lastItem ++;
		
		if(lastItem >= totalPool)
			lastItem = 0;
		
		explosionObj[lastItem].myTransform.position = pos;
		explosionObj[lastItem].myTransform.rotation = rot;
		
		if(playSound)
			explosionObj[lastItem].CreateExplosion(size, false);
		else
		{
			try
			{
				explosionObj[lastItem].CreateSilentExplosion(size);
			}catch(System.Exception){}
		}
		return null;
	}
	
	public object CreateFragExplosion(float size, Vector3 pos, Quaternion rot, bool playSound)
	{
		if(!poolEnabled)
			return null;
		
		lastItem ++;
		
		if(lastItem >= totalPool)
			lastItem = 0;
		
		explosionObj[lastItem].myTransform.position = pos;
		explosionObj[lastItem].myTransform.rotation = rot;
		
		// Frag explosions differ only in passing useFragments as true, which lets ultra mode show
		// all 24 slots and the shockwave.
		if(playSound)
			explosionObj[lastItem].CreateExplosion(size, true);
		else
		{
			try
			{
				explosionObj[lastItem].CreateSilentExplosion(size);
			}catch(System.Exception){}
		}
		return null;
	}
}
