using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class countdown : MonoBehaviour{
	public Transform smartBomb;

	private inputPlatformHandler inputHandler;
	private Transform player;
	private GlobalTargetManagerScript globalTargetManager;
	private globalSettings settings;
	
	private float leftBound = -430;
	private float rightBound = 425;
	private float topBound = 430;
	private float bottomBound = -425;
	private float spawnBorder = 80;	// how much 'padding' to give to the
									// the spawn area to avoid overlapping
									// with edge of play area
	private js_timedTargetCreator targetCreator;

	public GameObject[] gridEffects;
	public GameObject arenaModel;
	public Material flatMaterial;

	public void Awake() {
		globalTargetManager = (GlobalTargetManagerScript)GameObject.Find("GlobalManager").GetComponent(typeof(GlobalTargetManagerScript));
		// The manager is given the full arena bounds first. Spawn bounds are then pulled in by 80
		// on each side, for example left -430 becomes -350.
		globalTargetManager.SetBoundingArea(leftBound, rightBound, topBound, bottomBound, 10);
		
		//Add spawn border to bounding area
		leftBound += spawnBorder;
		rightBound -= spawnBorder;
		topBound -= spawnBorder;
		bottomBound += spawnBorder;

		// If globalSettings is missing, settings stays null. The GetQualityLevel call below then
		// throws.
		try{
			settings = (globalSettings)GameObject.Find("globalSettings").GetComponent(typeof(globalSettings));
			globalSettings.radarExtraScaling = globalSettings.RadarSize_SMALL;
		}catch (Exception) {
			//We probably arrived here from the main menu
		}

		targetCreator = (js_timedTargetCreator)(transform).GetComponent(typeof(js_timedTargetCreator));
		int qualityLevel = settings.GetQualityLevel();

		// Below quality level 3, grid effects are switched off and the arena uses the flat
		// material.
		if(qualityLevel < 3)
		{
			for(int i = 0; i < gridEffects.Length; i++)
			{
				gridEffects[i].renderer.enabled = false;
				gridEffects[i].active = false;
			}
			arenaModel.renderer.material = flatMaterial;
		}
	}
	
	public void Start(){
		inputHandler = (inputPlatformHandler)GameObject.Find("inputControllers").GetComponent(typeof(inputPlatformHandler));
		player = GameObject.Find("hoverShip").transform;

		settings.ResetLevelState();
		
		// Difficulty values outside 0..2 leave the target creator with whatever defaults it
		// already has.
		int difficulty = settings.difficultySelection;
		//easy
		if(difficulty == 0) {
			//amount of targets to create at a time (to create swarms)
			targetCreator.SetSpawnNumbers(1, 3, 4);
			
			//number of missile hunters to create
			targetCreator.SetMissileHunterTimes(0, 0, 0);
			
			//spawn wait base is used to determine the interval between each regular spawn
			//spawn wait random is use to randomly add [0-random] seconds to the spawn wait base
			//spawn wait base, spawn wait random, depletion time min, depletion time max
			targetCreator.SetSpawnTimes(12.0f, 5.0f, 0.1f, 30.0f);
		}
		//medium
		else if(difficulty == 1) {
			//amount of targets to create at a time (to create swarms)
			targetCreator.SetSpawnNumbers(2, 4, 6);
			
			//number of missile hunters to create
			targetCreator.SetMissileHunterTimes(0, 1, 30.0f);
			
			//number of burst gunship hunters to create
			targetCreator.SetBurstGunshipHunterTimes(0, 1, 60);
			
			//spawn wait base is used to determine the interval between each regular spawn
			//spawn wait random is use to randomly add [0-random] seconds to the spawn wait base
			//spawn wait base, spawn wait random, depletion time min, depletion time max
			targetCreator.SetSpawnTimes(8.0f, 3.5f, 0.1f, 25);
		}
		//hard
		else if(difficulty == 2) {
			//amount of targets to create at a time (to create swarms)
			targetCreator.SetSpawnNumbers(3, 4, 8);
			
			//number of missile hunters to create
			targetCreator.SetMissileHunterTimes(1, 2, 30.0f);
			
			//number of burst gunship hunters to create
			targetCreator.SetBurstGunshipHunterTimes(0, 2, 45);
			
			//spawn wait base is used to determine the interval between each regular spawn
			//spawn wait random is use to randomly add [0-random] seconds to the spawn wait base
			//spawn wait base, spawn wait random, depletion time min, depletion time max
			targetCreator.SetSpawnTimes(6.0f, 2.0f, 0.1f, 20);
		}

		if(globalTargetManager) {
			globalTargetManager.SetEndlessMode(true);
			globalTargetManager.SetRegenTime(0);
			globalTargetManager.SetCountdownCallbackComp(this);
			
			// Starts the round clock with the arguments 3 and 0. When it runs out, the manager
			// calls CountdownExpired on this component.
			globalTargetManager.StartClockCountdown(3, 0);
		}
		
		targetCreator.StartSpawning();

		player.SendMessage("ActivateShield");
	}
	
	public void CountdownExpired() {
		//cease spawning
		targetCreator.StopSpawning();
		
		//deactivate player's controls and activate shield
		playerMainScript playerMain = (playerMainScript)player.GetComponent(typeof(playerMainScript));
		playerMain.ActivateShield();
		playerMain.DisablePause(true);

		playerMain.MoveAngle(0);
		// All input is disabled before movement is zeroed, so no control script can issue a new
		// move in between.
		inputHandler.DisableControls();

		playerMain.MoveAngle(0,0);
		playerMain.MoveLeftRight(0);
		playerMain.MoveForwardBack(0);

		//instantiate an EMP at the player's position
		Transform smartbomb = (Transform)UnityEngine.Object.Instantiate(smartBomb, player.position, player.rotation);
		//cause a huge explosion
		smartbomb.SendMessage("ExplodeBomb", 5);
		//game over man, game over
		StartCoroutine("EndGame");
	}
	
	public IEnumerator EndGame() {
		// The 5 s delay gives the explosion time to play out before the game ends.
		yield return new WaitForSeconds(5);
		globalTargetManager.EndGameInstantly();
	}
}
