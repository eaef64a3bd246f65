using System;
using System.Collections;
using UnityEngine;


[Serializable]
public class inputTouchJoypad : MonoBehaviour{
	public GameObject leftPad;
	public GameObject rightPad;
	
	private playerMainScript control;
	
	private int touchCount;
	private int touchWidth;
	private int touchHeight;
	
	//For touch position flipping
	private exScreenPosition leftPadSpritePos;
	private exScreenPosition leftDotSpritePos;
	private exScreenPosition rightPadSpritePos;
	private exScreenPosition rightDotSpritePos;
	
	private Vector2 offscreenPosition = new Vector2(-50, -50);
	
	private Touch touch1;
	private Touch touch2;

	private int leftId;
	private int rightId;
	private Vector2 stickA;
	private Vector2 stickB;
	private Vector2 stickAOrigin;
	private Vector2 force;
	private float forceMovement;
	private float angle;
	private float projectileAngle;
	//For most phones, origin approximates to x = 350, y = 350
	//but will change with different resolution
	private int leftStickCentre;
	private int rightStickCentre;
	private int leftStickVerticalCentre;
	private int rightStickVerticalCentre;
	//These will be adjusted throughout run-time but
	//initialise for starting position of both joysticks
	private int deadzone = 5;
	
	//Touch gutters
	private int leftGutter;
	private int rightGutter;
	private int topGutter;
	private int bottomGutter;
	
	//For touch position flipping
	private int screenCentre;

	private bool leftStickReleased;

	private GlobalTargetManagerScript globalManager;
	private bool m_checkingKey = false;

	private Camera hudCamera;
	private GameObject quitButton;

    /// <summary>
    /// Sizes both pads from touchPadScale and sets an 80 px gutter on every edge. For example, on
    /// an 800x480 screen the gutters sit at x 80..720 and y 80..400.
    /// </summary>
    public void Start(){
		float scale = globalSettings.touchPadScale;
		
		Vector2 padScale = leftPad.GetComponent<exSprite>().scale;
		padScale.x = scale;
		padScale.y = scale;
		leftPad.GetComponent<exSprite>().scale = padScale;
		padScale = rightPad.GetComponent<exSprite>().scale;
		padScale.x = scale;
		padScale.y = scale;
		rightPad.GetComponent<exSprite>().scale = padScale;

		screenCentre = Screen.width/2;
		
		leftGutter = 80;
		rightGutter = Screen.width - leftGutter;
		topGutter = leftGutter;
		bottomGutter = Screen.height - topGutter;
		
		control = (playerMainScript)GameObject.FindWithTag("Player").GetComponent(typeof(playerMainScript));
		
		leftPadSpritePos = (exScreenPosition)leftPad.GetComponent(typeof(exScreenPosition));
		rightPadSpritePos = (exScreenPosition)rightPad.GetComponent(typeof(exScreenPosition));

		//Set positions of controls offscreen
		SetLeftSprites(offscreenPosition);
		SetRightSprites(offscreenPosition);

		//Can't see them
		leftPad.active = false;
		rightPad.active = false;
		
		leftId = -1;
		rightId = -1;
		
		globalManager = (GlobalTargetManagerScript)GameObject.Find("GlobalManager").GetComponent(typeof(GlobalTargetManagerScript));

		hudCamera = (Camera)GameObject.Find("UICamera").GetComponent(typeof(Camera));
	}
	
    public void Update(){
		
		// A held key starts CheckReturnMenu every frame, but m_checkingKey lets only one run at a
		// time. When paused, the key ends the game at once instead.
		if ( (Input.GetKey(KeyCode.Home)) || (Input.GetKey (KeyCode.Escape)) || (Input.GetKey(KeyCode.Menu)) ) 
		{
			//Back / Home 
			if(Time.timeScale != 0)
			{
				StartCoroutine("CheckReturnMenu");
			}
			else
			{
				//Return to menu instantly from paused game screen
				Time.timeScale = 1;
				globalManager.GameLost();
			}
		}
		
		// Both sticks reset each frame, so a stick gives input only while its finger is still
		// tracked.
		stickA = new UnityEngine.Vector2(0, 0);
		stickB = new UnityEngine.Vector2(0, 0);
		
		touchCount = Input.touchCount;

		foreach(Touch touch in Input.touches){
			
			// This is a break, not a continue: once a fingerId above 2 is reached, any touches
			// after it in the list are skipped for this frame.
			if(touch.fingerId > 2){
				//We dont do anything with these touches
				break;
			}
			if(touch.phase == TouchPhase.Began){
				//only do this if we're paused!
				if(Time.timeScale == 0)
				{
					quitButton = GameObject.Find("HUD_QuitButton");
					//pressed quit button..
					float qB = quitButton.GetComponent<exSprite>().width * quitButton.GetComponent<exSprite>().scale.x/2;
		
					//make it relative to screen, rather than at the origin
					float temp2 = Screen.height -  quitButton.GetComponent<exScreenPosition>().y;
				
					if((touch.position.x >= screenCentre - qB) && (touch.position.x <= screenCentre + qB)){
						if((touch.position.y >= temp2 - qB) && (touch.position.y <= temp2 + qB)){
						Time.timeScale = 1.0f;
						//game lost -- goes back to mainmenu..
						globalManager.GameLost();
						
						return;
						}
					}
				}
				// The screen half where a finger lands decides which stick it owns. With only one
				// touch, the other stick is released and the loop stops.
				if(touch.position.x < screenCentre){
					touch1 = touch;
					leftId = touch.fingerId;
					if(touchCount == 1){
						rightId = -1;
						break;
					}
				}
				else{
					touch2 = touch;
					rightId = touch.fingerId;
					if(touchCount == 1){
						leftId = -1;
						break;
					}
				}
			}
			else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
				//Check which one has ended then reset that stick position
				
				if(touch.fingerId == leftId){
					leftId = -1;
					SetLeftStick(touch);
				}
				else if(touch.fingerId == rightId){
					rightId = -1;
					SetRightStick(touch);
				}
			}
			else{
				if(touch.fingerId == leftId){
					touch1 = touch;
				}
				else if(touch.fingerId == rightId){
					touch2 = touch;
				}
			}
		}
		if(leftId != -1){
			// This runs after the loop so the latest tracked touch for each stick is applied once,
			// even when that finger did not move this frame.
			SetLeftStick(touch1);	//outer knobby
		}
		if(rightId != -1){
			SetRightStick(touch2);	//shooty knobby
		}

		if((stickA.x != 0) || (stickA.y != 0)){
			//New stuff for movement handling based on angle and force

			//Get our direction
			angle = Mathf.Atan2(stickA.x,stickA.y)*Mathf.Rad2Deg;
			leftStickReleased = false;

			control.MoveAngle(angle, forceMovement);
		}else{
			// The -999 angle with zero force is sent once on release. After that, idle frames send
			// nothing until the stick moves again.
			if(!leftStickReleased)
			{
				control.MoveAngle((-999.0f), 0.0f);
				leftStickReleased = true;
			}
		}
		if((stickB.x != 0) || (stickB.y != 0)){
			//Same as above but for shooting
			projectileAngle = Mathf.Atan2(stickB.x,stickB.y)*Mathf.Rad2Deg;
			
			control.FireProjectile(projectileAngle);
		}
	}
	
	public void SetLeftStick(Touch stickInfo){
		if(stickInfo.phase == TouchPhase.Began){
			SetLeftSprites(stickInfo.position);
		}
		else if(stickInfo.phase == TouchPhase.Ended || stickInfo.phase == TouchPhase.Canceled){
			leftPad.active = false;
			
			stickA = new UnityEngine.Vector2(0, 0);
			return;
		}
		
		// Force is the distance from where the finger first landed, capped at 50 px. Direction is
		// measured from the clamped pad centre instead.
		force = stickInfo.position - stickAOrigin;
		//Get force of movement and clamp it to 50
		forceMovement = force.magnitude;
		if(forceMovement > 50) forceMovement = 50;

		stickA.x = stickInfo.position.x - leftStickCentre;
		stickA.y = stickInfo.position.y - leftStickVerticalCentre;

		//The following two (well 4 technically) are the "deadzone" this makes the stick emulate a 
		//single axis representation of the stick,helping keep things stable when moving the
		//thumb about (never in a 100% straight line
		if((stickA.x > -deadzone) && (stickA.x < deadzone)){	//Deadzone Horizontal
			stickA.x = 0;
		}
		
		if((stickA.y > -deadzone) && (stickA.y < deadzone)){	//Deadzone Vertical
			stickA.y = 0;
		}
		
		stickA.Normalize();
	}
	
	public void SetRightStick(Touch stickInfo){
		if(stickInfo.phase == TouchPhase.Began){
			SetRightSprites(stickInfo.position);
		}
		else if(stickInfo.phase == TouchPhase.Ended || stickInfo.phase == TouchPhase.Canceled){
			rightPad.active = false;
			
			stickB = new UnityEngine.Vector2(0, 0);
			
			return;
		}

		stickB.x = stickInfo.position.x - rightStickCentre;
		stickB.y = stickInfo.position.y - rightStickVerticalCentre;
			
		if((stickB.x > -deadzone) && (stickB.x < deadzone)){	//Deadzone Horizontal
			stickB.x = 0;
		}
		
		if((stickB.y > -deadzone) && (stickB.y < deadzone)){	//Deadzone Vertical
			stickB.y = 0;
		}
		
		stickB.Normalize();
	}
	
	public void SetLeftSprites(Vector2 pos){
		
		//First clamp to gutters
		if(pos.x < leftGutter) pos.x = leftGutter;
		
		if(pos.y < topGutter) pos.y = topGutter;
		else if(pos.y > bottomGutter) pos.y = bottomGutter;

		//Copy Vector2 to exScreenPosition
		leftPadSpritePos.x = pos.x;
		leftPadSpritePos.y = pos.y;
		
		leftStickCentre = (int)pos.x;
		leftStickVerticalCentre = (int)pos.y;
		
		leftPad.active = true;
		
		// This records the stick origin used for force, after gutter clamping.
		stickAOrigin = pos;
	}
	
	public void SetRightSprites(Vector2 pos){
		
		//First clamp to gutters
		if(pos.x > rightGutter) pos.x = rightGutter;
		
		if(pos.y < topGutter) pos.y = topGutter;
		else if(pos.y > bottomGutter) pos.y = bottomGutter;
		
		//Copy Vector2 to exScreenPosition
		rightPadSpritePos.x = pos.x;
		rightPadSpritePos.y = pos.y;
		
		rightStickCentre = (int)pos.x;
		rightStickVerticalCentre = (int)pos.y;
		
		rightPad.active = true;
	}

	public IEnumerator CheckReturnMenu()
	{
		// The quit check is started only once at a time. After 0.5 s, the game ends if neither pad
		// is showing; otherwise checking is re-armed.
		if (m_checkingKey) yield break;
		m_checkingKey = true;

		yield return new WaitForSeconds(0.5f); // in case the user is tapping it to skip what's on screen

		// just incase they let go after the main menu was taken off
		if(!rightPad.active && !leftPad.active)
		{
			//pressed menu quit button on non-high scores mission
			globalManager.GameLost();
		}
		else
		{
			m_checkingKey = false;
		}
	}
	
	/// <summary>
	/// This only waits and has no effect.
	/// </summary>
	public IEnumerator CheckReturnHome()
	{
		yield return new WaitForSeconds(0.5f); // in case the user is tapping it to skip what's on screen
	}
}
