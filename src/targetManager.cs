/*
 * Gives a target hit points and a score that scale with difficulty, and runs its death: explosion,
 * score, an optional bonus drop, then destruction or reset for reuse from a pool. The first
 * instance to start looks up the scene's parents and managers into static fields. A reference
 * count clears that flag when the last instance is destroyed, so the next scene's first target
 * looks them up again. Visibility and a player proximity trigger move the target between the
 * on-screen and off-screen parents.
 */
using System.Collections;
using System;
using UnityEngine;

[Serializable]
public class targetManager : MonoBehaviour
{
	private bool exploding;

	public bool delayExplosion;

	public bool showFragments;

	public int hitPoints;

	private int currentHitPoints;

	public float explodeSize;

	public int scorePoints;

	public bool canDropBonus;

	public bool winTarget;

	public bool showScorePoints;

	public bool isGroundBased;

	[NonSerialized
	]
	private static int difficulty;

	private Vector3 heading;

	[NonSerialized
	]
	private static Transform onscreenParent;

	[NonSerialized
	]
	private static Transform offscreenParent;

	[NonSerialized
	]
	private static GlobalTargetManagerScript globalTargetManager;

	[NonSerialized
	]
	private static explosionPoolManager explosionManager;

	[NonSerialized
	]
	private static ingameLabelPoolManager textLabelManager;

	[NonSerialized
	]
	private static bool haveDoneStaticInit;

	[NonSerialized
	]
	private static int referenceCount;

	[NonSerialized
	]
	private static bonusPoolManager bonusManager;

	private Transform myTransform;

	private Rigidbody myRigidbody;

	public bool isPooledObject;

	public bool hasBehaviourToStop;

	private Transform scoreDisplayObj;

	private bool inProximity;

	public targetManager()
	{
		delayExplosion = true;
		explodeSize = ((float)1);
		winTarget = true;
	}

	public virtual void DoStaticInit()
	{
		onscreenParent = (GameObject.Find("OnScreenTargets")).transform;
		offscreenParent = (GameObject.Find("OffScreenTargets")).transform;
		globalTargetManager = ((GlobalTargetManagerScript)((GameObject.Find("GlobalManager")).GetComponent(typeof(GlobalTargetManagerScript))));
		explosionManager = ((explosionPoolManager)((GameObject.Find("GlobalManager")).GetComponent(typeof(explosionPoolManager))));
		bonusManager = ((bonusPoolManager)((GameObject.Find("GlobalManager")).GetComponent(typeof(bonusPoolManager))));
		textLabelManager = ((ingameLabelPoolManager)((GameObject.Find("GlobalManager")).GetComponent(typeof(ingameLabelPoolManager))));
		// A modifier of 1 gives a difficulty of 2, which doubles hit points and score in Start.
		difficulty = (int)(globalTargetManager.GetDifficultyModifier() + 1);
		haveDoneStaticInit = true;
	}

	public virtual void Awake()
	{
		myTransform = transform;
		myRigidbody = myTransform.rigidbody;
	}

	public virtual void Start()
	{
		if (!haveDoneStaticInit) DoStaticInit();
		// Counted here and released in OnDestroy; pooled targets that are reset instead of
		// destroyed stay counted.
		referenceCount++;
		// Only scoring win targets register here; they are the only ones later reported through
		// TargetDestroyed.
		if (scorePoints != 0 && winTarget) globalTargetManager.AddTarget();
		myTransform.parent = offscreenParent;
		// For example, hitPoints 3 at difficulty 2 gives 6. scorePoints is scaled in place here,
		// but ResetTargetManager rescales only hit points.
		currentHitPoints = hitPoints * difficulty;
		scorePoints *= difficulty;
	}

	public virtual IEnumerator RegisterHit(int damageAmount)
	{
		if (!haveDoneStaticInit) Debug.LogError("Haven't done init before first hit!.");
		currentHitPoints -= damageAmount;
		// The exploding flag makes hits during the 0.2 s delay do nothing, so the explosion and
		// score happen once per life.
		if (currentHitPoints <= 0 && !exploding)
		{
			exploding = true;
			if (hasBehaviourToStop) SendMessage("HaveBeenKilled");
			// Setting the body kinematic stops physics from moving it while the death sequence
			// runs.
			if (myRigidbody) myRigidbody.isKinematic = true;
			if (showFragments) explosionManager.CreateFragExplosion(explodeSize, myTransform.position, myTransform.rotation, true); else explosionManager.CreateExplosion(explodeSize, myTransform.position, myTransform.rotation, true);
			if (scorePoints != 0)
			{
				if (winTarget) globalTargetManager.TargetDestroyed(scorePoints); else globalTargetManager.UpdateScore(scorePoints);
				// Only the displayed score is multiplied by bonusMultiplier, not the score sent to
				// the manager.
				if (showScorePoints) textLabelManager.ShowScore(myTransform.position, scorePoints * globalTargetManager.bonusMultiplier, isGroundBased);
			}
			if (delayExplosion) yield return new WaitForSeconds(0.2f);
			if (canDropBonus)
			{
				// Range(0, 10) with int arguments gives 0 to 9, so 0, 1 or 2 drops a bonus: a 3 in
				// 10 chance.
				int number = UnityEngine.Random.Range(0, 10);
				if (number <= 2)
				{
					Transform newBonus;
					newBonus = bonusManager.GetPoolObjectTransform();
					newBonus.position = myTransform.position;
					newBonus.SendMessage("ResetBonus");
				}
			}
			// A pooled target is handed back through ObjectExpired and restored to full health
			// with exploding cleared.
			if (!isPooledObject) UnityEngine.Object.Destroy(gameObject); else
			{
				SendMessage("ObjectExpired");
				ResetTargetManager();
			}
		}
	}

	/// <summary>
	/// Zeroing hit points lets a zero-damage hit pass the death check, unless the target is already
	/// exploding.
	/// </summary>
	public virtual void InstantKill()
	{
		currentHitPoints = 0;
		StartCoroutine_Auto(RegisterHit(0));
	}

	public virtual void OnBecameVisible()
	{
		myTransform.parent = onscreenParent;
	}

	public virtual void OnBecameInvisible()
	{
		// A target near the player stays on-screen even when it is not rendered.
		if (!inProximity) myTransform.parent = offscreenParent;
	}

	public virtual void ResetTargetManager()
	{
		currentHitPoints = hitPoints * difficulty;
		exploding = false;
	}

	public virtual void OnDestroy()
	{
		referenceCount--;
		// When the last target is gone, the flag is cleared so the next Start looks up the scene
		// objects again.
		if (referenceCount == 0) haveDoneStaticInit = false;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if ((other.tag).Equals("playerProximity"))
		{
			myTransform.parent = onscreenParent;
			inProximity = true;
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if ((other.tag).Equals("playerProximity")) inProximity = false;
	}

	public virtual void Main()
	{
	}
}
