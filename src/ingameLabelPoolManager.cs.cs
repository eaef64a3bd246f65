/*
 * Keeps a fixed ring of floating score labels and shows each new score by reusing the next label
 * in turn at a world position. Labels are created in Awake, parented here and named textLabel0,
 * textLabel1 and so on.
 */
using UnityEngine;

[System.Serializable]
public class ingameLabelPoolManager : MonoBehaviour
{
	public GameObject[] objectPool;
	public Transform[] transformPool;
	public scorePointSprite[] labelObj;
	private byte lastItem = unchecked((byte)(-1));
	
	public int totalPool = 10;
	
	public GameObject prefabToPool;
	
	public void Awake()
	{
		Transform trans = transform;
		
		lastItem = unchecked((byte)(-1));
		
		objectPool = new GameObject[totalPool];
		transformPool = new Transform[totalPool];
		labelObj = new scorePointSprite[totalPool];
		
		for(int i = 0; i < objectPool.Length; i ++)
		{
			objectPool[i] = (GameObject)Instantiate(prefabToPool, trans.position, prefabToPool.transform.rotation);
			objectPool[i].name = "textLabel"+i;
			transformPool[i] = objectPool[i].transform;
			transformPool[i].parent = trans;
			labelObj[i] = (scorePointSprite)objectPool[i].GetComponent(typeof(scorePointSprite));
		}
	}
	
	public void OnDestroy()
	{
		for(int i = 0; i < objectPool.Length; i ++)
		{
			Destroy(objectPool[i]);
			transformPool[i] = null;
		}
	}
	
	public void ShowScore(Vector3 pos, int score, bool groundBased)
	{
		// The byte counter starts at 255, so the first increment wraps it to 0.
		lastItem ++;
		
		if(lastItem >= totalPool)
			lastItem = 0;

		transformPool[lastItem].position = pos;
		
		// Ground-based scores are raised 10 units above pos.
		if(groundBased)
			transformPool[lastItem].position = new Vector3(transformPool[lastItem].position.x, (transformPool[lastItem].position.y+10), transformPool[lastItem].position.z);
		
		// The coroutine runs on the label's own component, so the label's object drives its
		// display.
		labelObj[lastItem].StartCoroutine(labelObj[lastItem].ShowScore(score));
	}
}
