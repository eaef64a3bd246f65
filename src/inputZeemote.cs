using System;
using UnityEngine;


[Serializable]
public class inputZeemote : MonoBehaviour{
	private playerMainScript player;
	private gamepadManager gamepad;
	private float fireAngle;
	
	private int controllerMove;
	private int controllerFire;
	private int stickMove;
	private int stickFire;
	
	private bool dualStick;
	private bool clearedMovement;

    public void Start(){
		player = (playerMainScript)GameObject.FindWithTag("Player").GetComponent(typeof(playerMainScript));
		// Turns itself off if there is no gamepadManager or the gamepad is disabled, so Update
		// never runs with unset controller ids.
		gamepad = (gamepadManager)GameObject.Find("globalSettings").GetComponent(typeof(gamepadManager));
		
		if(gamepad == null) {
			if (Debug.isDebugBuild) Debug.LogWarning("Can't find GamePad Manager!!!");
			this.enabled = false;
			return;
		}
		
		if(!gamepad.GamepadEnabled()) {
			if (Debug.isDebugBuild) Debug.Log ("Gamepad not enabled in game.");
			this.enabled = false;
			return;
		}
		
		controllerMove = gamepad.GetControllerMove();
		controllerFire = gamepad.GetControllerFire();
		stickMove = gamepad.GetStickMove();
		stickFire = gamepad.GetStickFire();
		
		// A fire stick id of -1 means single-stick mode, where buttons fire along the movement
		// direction.
		if(stickFire != -1)
			dualStick = true;
		else
			dualStick = false;
		
		if(Debug.isDebugBuild)
		{
			string debugOutput = null;
			debugOutput = "Dual stick support: " + dualStick;
			debugOutput = debugOutput + "\nController config result:";
			debugOutput = debugOutput + "\nMovement Controller: " + controllerMove + " Joystick: " + stickMove;
			debugOutput = debugOutput + "\nFiring   Controller: " + controllerFire + " Joystick: " + stickFire;
			Debug.Log(debugOutput);
		}
    }

    public void Update(){
		//Move only needs to be if controller and stick are valid
		if(controllerMove > 0) {
			if(ZeemoteInput.IsUnexpectedDisconnect(controllerMove)) {
				this.enabled = false;
				return;
			}

			float tempZeeMoveX = ZeemoteInput.GetX(controllerMove, stickMove);
			float tempZeeMoveY = ZeemoteInput.GetY(controllerMove, stickMove);
			
			// The ±0.2 deadzone is applied per axis.
			if(tempZeeMoveX >= -0.2f && tempZeeMoveX <= 0.2f)
				tempZeeMoveX = 0;
				
			if(tempZeeMoveY >= -0.2f && tempZeeMoveY <= 0.2f)
				tempZeeMoveY = 0;
			
			if(tempZeeMoveX != 0 || tempZeeMoveY != 0) {
				//Get force of movement and clamp it to 50
				float tempZeeManualForce;
				//the temporary placeholder for forces
				Vector2 tempZeeManualForce2;
				
				//use zeemote co-ordinate data .. we could easily use the PC method of doing our calculations
				//here too 
				tempZeeManualForce2 = new Vector2(tempZeeMoveX, tempZeeMoveY);//x , y
				Vector2 temporaryZeemoteBaseForce = new Vector2(0,0);	//base
				// Stick deflection in [0,1] is scaled to the same 0..50 force as touch. For
				// example, (0.6, 0.8) gives 50, and a diagonal at full tilt is capped to 50.
				tempZeeManualForce = (tempZeeManualForce2 - temporaryZeemoteBaseForce).magnitude * 50;

				if(tempZeeManualForce > 50) tempZeeManualForce = 50;
				
				//Then we get our direction
				float ViaZeemoteAngle = Mathf.Atan2(tempZeeMoveX, tempZeeMoveY)*Mathf.Rad2Deg;
	
				player.MoveAngle(ViaZeemoteAngle, tempZeeManualForce);
	
				//Use this for firing if we're not using a dual stick controller
				fireAngle = ViaZeemoteAngle;
				clearedMovement = false;
			}
			else {
				if(!clearedMovement) {
					player.MoveAngle((-999.0f), 0.0f);
					clearedMovement = true;
				}
			}
			
			//fire with a single stick is simply if the shoot buttons are pushed
			if(!dualStick){
				if(ZeemoteInput.GetButton(controllerMove, 0))
					player.FireProjectile(fireAngle);
					//this offers a choice between two shot orientations as they might be more comfortable with
				else if(ZeemoteInput.GetButton(controllerMove, 1))
					player.FireProjectile(fireAngle - 180);
			}
			else{
				if(ZeemoteInput.IsUnexpectedDisconnect(controllerFire)) {
					this.enabled = false;
				}
				else {
					//Just as above but for shooting if we're using dualsticks
					float tempZeeFireX = ZeemoteInput.GetX(controllerFire, stickFire);
					float tempZeeFireY = ZeemoteInput.GetY(controllerFire, stickFire);
					
					// The fire stick has no deadzone, so any non-zero reading fires.
					if(tempZeeFireX != 0 || tempZeeFireY != 0)
						player.FireProjectile(Mathf.Atan2(tempZeeFireX, tempZeeFireY)*Mathf.Rad2Deg);
				}
			}
		}
    }
}
