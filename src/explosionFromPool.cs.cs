/*
 * Plays one pooled explosion effect made of child flares, optional fragment pieces and an optional
 * shockwave, which is reused for many blasts rather than created for each one. DoStaticInit must
 * run once before any instance's Start: it reads the quality settings into static fields and
 * builds the static startVec table that every instance shares. Start then builds this instance's
 * hidden children and random motion and disables the component. CreateExplosion or
 * CreateSilentExplosion places and shows the children and enables Update, which shrinks and moves
 * them each frame. When the base flares fall to 0.1 scale or SelfExpire fires, ObjectExpired parks
 * everything offscreen and disables Update again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class explosionFromPool : MonoBehaviour
{
	public Transform flarePrefab;
	public Transform fragmentPrefab;
	public Transform shockwavePrefab;
	private float selfExpireTime;
	
	/// <summary>
	/// flares and trans hold the same Transforms (trans[i] is flares[i].transform). Slots 0–7 are
	/// base flares, 8–15 are extra flares when useDetails is set, and 16–23 are fragmentPrefab
	/// pieces when useUltra is set.
	/// </summary>
	private Transform[] flares;
	private Transform[] trans;
	private Renderer[] rend;
	/// <summary>
	/// Spawn offset for each slot, shared by all instances and filled in DoStaticInit; the Create
	/// methods scale it by explodeSize.
	/// </summary>
	[System.NonSerialized]
	static Vector3[] startVec;
	/// <summary>
	/// Drift direction for each slot on this instance, randomised once in Start and reused by every
	/// explosion this instance plays.
	/// </summary>
	private Vector3[] movementVec;
	private Vector3 origFlareScale;
	private Vector3 origFragScale;
	private Vector3 shockwaveOrigScale;
	private float movementAdjustment = .8f;
	/// <summary>
	/// Each Create call resets these to 10 and 1.2. Update raises sizeDecay by 5 per second, so
	/// shrinking speeds up, and lowers moveDecay by 0.75 per second, so drift reaches zero after
	/// 1.6 s and then turns negative, moving pieces back the way they came.
	/// </summary>
	private float sizeDecay;
	private float moveDecay;
	
	/// <summary>
	/// Slot boundaries: 0–7 base, 8–11 and 12–15 detail flares with different motion, 16–23 ultra
	/// fragments; numFrags is 8, 16 or 24 depending on settings.
	/// </summary>
	private int fragExtraStart = 8;
	private int fragExtraMid = 12;
	private int fragExtraEnd = 16;
	private int fragUltraStart = 16;
	private int fragUltraEnd = 24;
	
	private Transform shockwave;
	private bool useShockwave;
	private float shockwaveLimit;
	
	public Transform myTransform;
	private AudioSource myAudio;
	
	[System.NonSerialized]
	static readonly Vector3 offscreenVec = new Vector3 ( -9970, -9970, -9970 );
	
	[System.NonSerialized]
	static bool haveDoneInit;
	
	/// <summary>
	/// How many slots the current explosion uses; set by the Create methods and read by Update and
	/// ObjectExpired.
	/// </summary>
	private byte fragsInExplosion;
	[System.NonSerialized]
	static byte numFrags;
	
	[System.NonSerialized]
	static bool useDetails;
	[System.NonSerialized]
	static bool useUltra;
	[System.NonSerialized]
	static bool useHighQuality;
	[System.NonSerialized]
	static bool useDynamicLights;
	
	public void DoStaticInit()
	{
		haveDoneInit = true;
		
		// Each setting falls back to true if the lookup throws, for example when no object named
		// globalSettings exists or it lacks the component.
		try
		{
			useDetails = ((globalSettings)GameObject.Find("globalSettings").GetComponent(typeof(globalSettings))).UseExtraDetails();
		}
		catch(System.Exception)
		{
			useDetails = true;
		}
		try
		{
			useHighQuality = ((globalSettings)GameObject.Find("globalSettings").GetComponent(typeof(globalSettings))).UseHighQualityObjects();
		}
		catch(System.Exception)
		{
			useHighQuality = true;
		}
		try
		{
			useDynamicLights = ((globalSettings)GameObject.Find("globalSettings").GetComponent(typeof(globalSettings))).UseDynamicLights();
		}
		catch(System.Exception)
		{
			useDynamicLights = true;
		}
		try
		{
			useUltra = ((globalSettings)GameObject.Find("globalSettings").GetComponent(typeof(globalSettings))).UseUltraMode();
		}
		catch(System.Exception)
		{
			useUltra = true;
		}
		
		
		// numFrags is 24 in ultra mode, otherwise 16 with details or 8; with ultra on and details
		// off, slots 8–15 keep zero offsets because only the useDetails block fills them.
		if(useUltra)
			numFrags = (byte)fragUltraEnd;
		else if(useDetails)
			numFrags = (byte)fragExtraEnd;
		else
			numFrags = (byte)fragExtraStart;
		
		startVec = new Vector3[numFrags];
		startVec[0] = new Vector3 ( -2.75f, 3.45f,  -2.75f );
		startVec[1] = new Vector3 ( 2.75f, 3.45f,  -2.75f );
		startVec[2] = new Vector3 ( -2.75f, 3.45f,  2.75f );
		startVec[3] = new Vector3 ( 2.75f, 3.45f,  2.75f );

		startVec[4] = new Vector3 ( -2.75f, -3.25f,  -2.75f );
		startVec[5] = new Vector3 ( 2.75f, -3.25f,  -2.75f );
		startVec[6] = new Vector3 ( -2.75f, -3.25f,  2.75f );
		startVec[7] = new Vector3 ( 2.75f, -3.25f,  2.75f );
		
		if(useDetails)
		{
			startVec[8] = new Vector3 ( -3.45f, .25f,  -3.45f );
			startVec[9] = new Vector3 ( 3.45f, .25f,  -3.45f );
			startVec[10] = new Vector3 ( -3.45f, .25f,  3.45f );
			startVec[11] = new Vector3 ( 3.45f, .25f,  3.45f );


			// Slots 12–15 start at the same offsets as 8–11 and differ only in their movement.
			startVec[12] = new Vector3 ( -3.45f, .25f,  -3.45f );
			startVec[13] = new Vector3 ( 3.45f, .25f,  -3.45f );
			startVec[14] = new Vector3 ( -3.45f, .25f,  3.45f );
			startVec[15] = new Vector3 ( 3.45f, .25f,  3.45f );
		}
		
		if(useUltra)
		{
			startVec[16] = new Vector3 ( -2.45f, -2.45f,  -2.45f );
			startVec[17] = new Vector3 ( 2.45f, -2.45f,  -2.45f );
			startVec[18] = new Vector3 ( -2.45f, -2.45f,  2.45f );
			startVec[19] = new Vector3 ( 2.45f, -2.45f,  2.45f );
			
			startVec[20] = new Vector3 ( -2.45f, 2.45f,  -2.45f );
			startVec[21] = new Vector3 ( 2.45f, 2.45f,  -2.45f );
			startVec[22] = new Vector3 ( -2.45f, 2.45f,  2.45f );
			startVec[23] = new Vector3 ( 2.45f, 2.45f,  2.45f );
		}
	}

	public void Start()
	{
		// Caches the transform and audio source used by every later call; explosionPoolManager
		// also writes myTransform directly.
		myTransform = transform;
		myAudio = audio;
		// Shifts the new instance by offscreenVec relative to where it was created, so it is out
		// of view until first used.
		myTransform.Translate(offscreenVec);
		
		if(!useDynamicLights)
			light.enabled = false;
		
		// Arrays are sized by the static numFrags, so DoStaticInit must already have run;
		// otherwise they are empty and the indexing below throws.
		flares = new Transform[numFrags];
		trans = new Transform[numFrags];
		rend = new Renderer[numFrags];
		
		movementVec = new Vector3[numFrags];
		
		byte i;
		// Each child is parented to this object and kept hidden until an explosion shows it.
		for(i = 0; i < fragExtraStart; i++)
		{
			flares[i] = (Transform)Instantiate(flarePrefab, myTransform.position, myTransform.rotation);
			flares[i].parent = myTransform;
			trans[i] = flares[i].transform;
			trans[i].parent = myTransform;

			rend[i] = trans[i].renderer;
			rend[i].enabled = false;
		}
		
		if(useDetails)
		{
			for(i = (byte)fragExtraStart; i < fragExtraMid; i++)
			{
				flares[i] = (Transform)Instantiate(flarePrefab, myTransform.position, myTransform.rotation);
				flares[i].parent = myTransform;
				trans[i] = flares[i].transform;
				trans[i].parent = myTransform;

				rend[i] = trans[i].renderer;
				rend[i].enabled = false;
			}
			
			for(i = (byte)fragExtraMid; i < fragExtraEnd; i++)
			{
				flares[i] = (Transform)Instantiate(flarePrefab, myTransform.position, myTransform.rotation);
				flares[i].parent = myTransform;
				trans[i] = flares[i].transform;
				trans[i].parent = myTransform;

				rend[i] = trans[i].renderer;
				rend[i].enabled = false;
			}
		}
		
		if(useUltra)
		{
			// Only ultra mode uses fragmentPrefab and creates a shockwave, so shockwave is null
			// otherwise, and every use of it is behind useUltra or useShockwave.
			for(i = (byte)fragUltraStart; i < fragUltraEnd; i++)
			{
				flares[i] = (Transform)Instantiate(fragmentPrefab, myTransform.position, myTransform.rotation);
				flares[i].parent = myTransform;
				trans[i] = flares[i].transform;
				trans[i].parent = myTransform;

				rend[i] = trans[i].renderer;
				rend[i].enabled = false;
			}
			
			shockwave = (Transform)Instantiate(shockwavePrefab, myTransform.position, myTransform.rotation);
			shockwave.parent = myTransform;
			shockwave.renderer.enabled = false;
		}
		
		//Assumes flares should all be the same size
		origFlareScale = flares[0].localScale;

		// Original scales are kept so each explosion sizes its pieces from them, not from the
		// shrunken scales a previous explosion left behind.
		if(useUltra)
		{
			origFragScale = flares[fragUltraStart].localScale;
			shockwaveOrigScale = shockwave.localScale;
		}
		
		
		movementVec[0] = new Vector3 ( -3.45f, 3.25f,  -3.45f );
		movementVec[1] = new Vector3 ( 3.45f, 3.25f,  -3.45f );
		movementVec[2] = new Vector3 ( -3.45f, 3.25f,  3.45f );
		movementVec[3] = new Vector3 ( 3.45f, 3.25f,  3.45f );

		movementVec[4] = new Vector3 ( -3.45f, -2.25f,  -3.45f );
		movementVec[5] = new Vector3 ( 3.45f, -2.25f,  -3.45f );
		movementVec[6] = new Vector3 ( -3.45f, -2.25f,  3.45f );
		movementVec[7] = new Vector3 ( 3.45f, -2.25f,  3.45f );
		
		// Each axis is scaled by a random factor (0.7–1.3 on x and z, 0.8–1.2 on y) and then
		// doubled; for slot 0 the x of -3.45 ends between about -4.8 and -9.0.
		for(i = 0; i < fragExtraStart; i++)
		{
			movementVec[i] = new Vector3 ( Random.Range(movementVec[i].x*.7f, movementVec[i].x*1.3f), Random.Range(movementVec[i].y*.8f, movementVec[i].y*1.2f), Random.Range(movementVec[i].z*.7f, movementVec[i].z*1.3f) );
			movementVec[i] = movementVec[i]*2f;
		}
		if(useDetails)
		{
			movementVec[8] = new Vector3 ( 0, 1.25f,  -3.45f );
			movementVec[9] = new Vector3 ( 0, 1.25f,  3.45f );
			movementVec[10] = new Vector3 ( -3.45f, 1.25f,  0 );
			movementVec[11] = new Vector3 ( 3.45f, 1.25f,  0 );

			movementVec[12] = new Vector3 ( -3.45f, .25f,  -3.45f );
			movementVec[13] = new Vector3 ( 3.45f, .25f,  -3.45f );
			movementVec[14] = new Vector3 ( -3.45f, .25f,  3.45f );
			movementVec[15] = new Vector3 ( 3.45f, .25f,  3.45f );

			// Slots 8–11 push out along one horizontal axis each and are multiplied by 6.5, while
			// slots 12–15 get wider ranges (0.5–1.5, and 0.2–1.2 on y) and are multiplied by 8, so
			// they spread further.
			for(i = (byte)fragExtraStart; i < fragExtraMid; i++)
			{
				movementVec[i] = new Vector3 ( Random.Range(movementVec[i].x*.7f, movementVec[i].x*1.3f), Random.Range(movementVec[i].y*.8f, movementVec[i].y*1.2f), Random.Range(movementVec[i].z*.7f, movementVec[i].z*1.3f) );
				movementVec[i] = movementVec[i]*6.5f;
			}
			for(i = (byte)fragExtraMid; i < fragExtraEnd; i++)
			{
				movementVec[i] = new Vector3 ( Random.Range(movementVec[i].x*.5f, movementVec[i].x*1.5f), Random.Range(movementVec[i].y*.2f, movementVec[i].y*1.2f), Random.Range(movementVec[i].z*.5f, movementVec[i].z*1.5f) );
				movementVec[i] = movementVec[i]*8f;
			}
		}
		if(useUltra)
		{
			movementVec[16] = new Vector3 ( 0, 1.25f,  -3.45f );
			movementVec[17] = new Vector3 ( 0, 1.25f,  3.45f );
			movementVec[18] = new Vector3 ( -3.45f, 1.25f,  0 );
			movementVec[19] = new Vector3 ( 3.45f, 1.25f,  0 );

			movementVec[20] = new Vector3 ( -3.45f, .25f,  -3.45f );
			movementVec[21] = new Vector3 ( 3.45f, .25f,  -3.45f );
			movementVec[22] = new Vector3 ( -3.45f, .25f,  3.45f );
			movementVec[23] = new Vector3 ( 3.45f, .25f,  3.45f );

			// The ultra fragments use the same directions as slots 8–15, with the wide ranges and
			// a factor of 6.5.
			for(i = (byte)fragUltraStart; i < fragUltraEnd; i++)
			{
				movementVec[i] = new Vector3 ( Random.Range(movementVec[i].x*.5f, movementVec[i].x*1.5f), Random.Range(movementVec[i].y*.2f, movementVec[i].y*1.2f), Random.Range(movementVec[i].z*.5f, movementVec[i].z*1.5f) );
				movementVec[i] = movementVec[i]*6.5f;
			}
		}
		
		// Disabled so Update does not run until a Create call turns it on.
		enabled = false;
	}
	
	public void Update()
	{
		float tick = Time.deltaTime;
		
		// A frame longer than half a second counts as zero time, so a stall does not shrink or
		// fling the pieces in one jump.
		if(tick > .5f)
			tick = 0;
		
		// dec is the scale removed this frame; dec2 drives base and detail drift, and dec3 makes
		// ultra fragments drift twice as fast. At 60 fps on the first frame, tick is about 0.0167,
		// so dec is about 0.167 and dec2 about 0.02.
		float dec = sizeDecay*tick;
		float dec2 = moveDecay*tick;
		float dec3 = moveDecay*tick*2;
		// Pieces in a group share one scale, computed from the group's first slot and then written
		// to all of them, which keeps them equal.
		Vector3 changeSizeVec = trans[0].localScale - new Vector3(dec, dec, dec);
		Vector3 changeSizeVec2;
		Vector3 changeSizeVec3;
		Vector3 changeSizeVec4;
		
		
		if(useShockwave)
		{
			// The shockwave grows twenty times as fast as the flares shrink and is hidden once its
			// x scale reaches shockwaveLimit (explodeSize × 150).
			changeSizeVec4 = shockwave.localScale + new Vector3(dec, dec, dec)*20;
			shockwave.localScale = changeSizeVec4;
			if(shockwave.localScale.x >= shockwaveLimit)
			{
				useShockwave = false;
				shockwave.renderer.enabled = false;
			}
		}

		sizeDecay += tick*5;
		moveDecay -= tick*.75f;

		byte i;
		// The base flares decide when the explosion ends: once slot 0 is at or below 0.1 scale,
		// ObjectExpired hides everything and Update returns before touching the other groups.
		if(trans[0].localScale.x > .1f)
		{
			for(i = 0; i < fragExtraStart; i++)
			{
				trans[i].localScale = changeSizeVec;
				trans[i].Translate(movementVec[i]*dec2);
			}
		}
		else
		{
			ObjectExpired();
			return;
		}
		
		// Slots 8–15 update only when the explosion uses more than 8 slots, and once they shrink
		// to 0.1 they stop changing without ending the explosion.
		if(fragsInExplosion > fragExtraStart)
		{
			changeSizeVec2 = trans[fragExtraStart].localScale - new Vector3(dec, dec, dec);
			if(trans[fragExtraStart].localScale.x > .1f)
			{
				for(i = (byte)fragExtraStart; i < fragExtraEnd; i++)
				{
					trans[i].localScale = changeSizeVec2;
					trans[i].Translate(movementVec[i]*dec2);
				}
			}
		}
		// The ultra group updates whenever ultra mode is on, whatever fragsInExplosion is; its
		// renderers stay hidden if this explosion did not show them.
		if(useUltra)
		{
			changeSizeVec3 = trans[fragUltraStart].localScale - new Vector3(dec, dec, dec);
			if(trans[fragUltraStart].localScale.x > .1f)
			{
				for(i = (byte)fragUltraStart; i < fragUltraEnd; i++)
				{
					trans[i].localScale = changeSizeVec3;
					trans[i].Translate(movementVec[i]*dec3);
				}
			}
		}
	}
	
	public void ObjectExpired()
	{
		// Parks the root and the first fragsInExplosion slots offscreen and hides those slots.
		myTransform.position = offscreenVec;
		for(byte i = 0; i < fragsInExplosion; i++)
		{
			trans[i].position = offscreenVec;
			rend[i].enabled = false;
		}
		
		// The shockwave is moved away and reset to scale 10; its visibility is set by Update and
		// CreateExplosion.
		if(useUltra)
		{
			shockwave.position = offscreenVec;
			shockwave.localScale = new Vector3(10,10,10);
		}
		
		enabled = false;
	}
	
	public void CreateExplosion(float explodeSize, bool useFragments)
	{
		// Sizes are the scales saved in Start times explodeSize, so 1 gives prefab size and 0.5
		// gives half.
		Vector3 flareSize = origFlareScale * explodeSize;
		Vector3 barSize = origFragScale * explodeSize;
		Vector3 shockwaveSize = Vector3.zero;
		
		if(useUltra)
			shockwaveSize = shockwaveOrigScale * explodeSize;
		
		byte i;

		// Below 0.5 only the eight base flares appear, with no shockwave. Otherwise useFragments
		// asks for every slot numFrags allows (24 in ultra); without it the count is 16 with
		// details, or 8.
		if(explodeSize < .5f)
		{
			fragsInExplosion = (byte)fragExtraStart;
			useShockwave = false;
		}
		else
		{
			if(useFragments)
				fragsInExplosion = numFrags;
			else if(useDetails)
				fragsInExplosion = (byte)fragExtraEnd;
			else
				fragsInExplosion = (byte)fragExtraStart;
			
			if(useUltra)
			{
				useShockwave = true;
				shockwaveLimit = explodeSize*150;
			}
			else
				useShockwave = false;
		}
		
		// Each piece is moved to the root's position and then offset by its startVec entry times
		// explodeSize; base flares are drawn 20% larger than detail flares.
		for(i = 0; i < fragExtraStart; i++)
		{
			trans[i].localScale = flareSize*1.2f;
			trans[i].position = myTransform.position;
			trans[i].Translate(startVec[i]*explodeSize);
			trans[i].rotation = Quaternion.identity;
			rend[i].enabled = true;
		}
		
		if(fragsInExplosion >= fragExtraEnd)
		{
			for(i = (byte)fragExtraStart; i < fragExtraEnd; i++)
			{
				trans[i].localScale = flareSize;
				trans[i].position = myTransform.position;
				trans[i].Translate(startVec[i]*explodeSize);
				trans[i].rotation = Quaternion.identity;
				rend[i].enabled = true;
			}
		}
		
		// Ultra fragments and the shockwave show only when all 24 slots are in use, which needs
		// ultra mode and useFragments; fragments are nine times their scaled size and take the
		// root's rotation.
		if(fragsInExplosion == 24)
		{
			for(i = (byte)fragUltraStart; i < fragUltraEnd; i++)
			{
				trans[i].localScale = barSize*9;
				trans[i].position = myTransform.position;
				trans[i].Translate(startVec[i]*explodeSize);
				trans[i].rotation = myTransform.rotation;
				rend[i].enabled = true;
			}
			
			if(useShockwave)
			{
				shockwave.localScale = shockwaveSize;
				shockwave.position = myTransform.position;
				shockwave.renderer.enabled = true;
				shockwave.localRotation = Quaternion.identity;
				// Gives the shockwave a random tilt; the y argument uses the integer overload, so
				// it is a whole number from -20 to 19.
				shockwave.Rotate(new Vector3(Random.Range(-20f,20f), Random.Range(-20,20), 0));
			}
		}
		
		// Resetting the decay values makes each reuse shrink and drift from the same starting
		// speeds.
		sizeDecay = 10;
		moveDecay = 1.2f;
		
		enabled = true;
		// Fallback end after three seconds in case the shrink test hasn't fired. The previous
		// use's fallback is stopped first, so it can't end this one early.
		StopCoroutine("SelfExpire");
		StartCoroutine("SelfExpire");
		// Mathf.Lerp clamps its factor, so volume is 0.3 at size 0.5 and stays at 0.6 from size 1
		// up.
		myAudio.volume = Mathf.Lerp(0, .6f, explodeSize);
		myAudio.Play();
	}
	
	/// <summary>
	/// Places pieces as CreateExplosion does, but without audio, shockwave or ultra fragments; any
	/// exception inside is swallowed, so a failure can leave the effect partly set up with no error
	/// raised.
	/// </summary>
	public void CreateSilentExplosion(float explodeSize)
	{
		try{
		Vector3 flareSize = origFlareScale * explodeSize;

		byte i;

		// Above 0.5 this uses numFrags, so in ultra mode fragsInExplosion is 24 even though only
		// slots 0–15 are shown here, and ObjectExpired later parks all 24.
		if(explodeSize < .5f)
			fragsInExplosion = (byte)fragExtraStart;
		else
			fragsInExplosion = numFrags;
		useShockwave = false;
		
		for(i = 0; i < fragExtraStart; i++)
		{
			trans[i].localScale = flareSize*1.2f;
			trans[i].position = myTransform.position;
			trans[i].Translate(startVec[i]*explodeSize);
			trans[i].rotation = Quaternion.identity;
			rend[i].enabled = true;
		}
		
		if(fragsInExplosion >= fragExtraEnd)
		{
			for(i = (byte)fragExtraStart; i < fragExtraEnd; i++)
			{
				trans[i].localScale = flareSize;
				trans[i].position = myTransform.position;
				trans[i].Translate(startVec[i]*explodeSize);
				trans[i].rotation = Quaternion.identity;
				rend[i].enabled = true;
			}
		}

		sizeDecay = 10;
		moveDecay = 1.2f;
		
		enabled = true;
		StopCoroutine("SelfExpire");
		StartCoroutine("SelfExpire");
		}catch (System.Exception){}
	}
	
	/// <summary>
	/// Started by name so that StopCoroutine("SelfExpire") can target it.
	/// </summary>
	public IEnumerator SelfExpire()
	{
		yield return new WaitForSeconds(3.0f);
		ObjectExpired();
	}
	
	public void OnDestroy()
	{
		// Walks all numFrags slots; entries for groups that were never created are null and
		// skipped.
		for(byte i = 0; i < numFrags; i ++)
		{
			if(flares[i] != null) Destroy(flares[i].gameObject);
			trans[i] = null;
		}
	}
}
