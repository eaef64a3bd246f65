using System;
using UnityEngine;


[Serializable]
public class inputXperia : MonoBehaviour{
	private playerMainScript control;
	private float nextFire;
	private float fireRate = 0.6f;

	private int touchCount;
	private int touchWidth;
	private int touchHeight;
	
	private Touch touch1;
	private Touch touch2;
	public Vector2 stickA;
	public Vector2 stickB;
	private Vector2 stickAOrigin;
	private Vector2 force;
	private float forceMovement;
	//For most phones, origin approximates to x = 350, y = 350
	//but will change with different resolution
	private int leftStickCentre = 220;
	private int rightStickCentre = 800;
	private int stickVerticalCentre = 165;
	//These will be adjusted throughout run-time but
	//initialise for starting position of both joysticks

	private float angle;
	private float projectileAngle;

	private bool leftStickReleased;

    public void Start(){
		control = (playerMainScript)GameObject.FindWithTag("Player").GetComponent(typeof(playerMainScript));
		
		// The rear touchpad uses fixed stick centres (220,165) and (800,165). A touch left of x
		// 483 goes to the movement stick.
		touchWidth = AndroidInput.secondaryTouchWidth;
		touchHeight = AndroidInput.secondaryTouchHeight;
		
		stickAOrigin = new Vector2(leftStickCentre, stickVerticalCentre);
	}

    public void Update(){

		stickA =  Vector2.zero;
		stickB =  Vector2.zero;

		touchCount = AndroidInput.touchCountSecondary;
		if(touchCount == 1){
			touch1 = AndroidInput.GetSecondaryTouch (0);
			if(touch1.position.x < 483){
				SetLeftStick(touch1);
			}
			else{
				SetRightStick(touch1);
			}
		}
		else if(touchCount == 2){
			touch1 = AndroidInput.GetSecondaryTouch (0);
			touch2 = AndroidInput.GetSecondaryTouch (1);
			if(touch1.position.x < 483){
				SetLeftStick(touch1);
				SetRightStick(touch2);
			}
			else{
				SetLeftStick(touch2);
				SetRightStick(touch1);
			}
		}
		if((stickA.x != 0) || (stickA.y != 0)){
			//Then we get our direction
			angle = Mathf.Atan2(stickA.x,-stickA.y)*Mathf.Rad2Deg;
			
			control.MoveAngle(angle, forceMovement);
			
			leftStickReleased = false;
		}else{
			if(!leftStickReleased)
			{
				control.MoveAngle((-999.0f), 0.0f);
				leftStickReleased = true;
			}
		}
		
		if((stickB.x != 0) || (stickB.y != 0)){

			//Just as above but for shooting
			projectileAngle = Mathf.Atan2(stickB.x,-stickB.y)*Mathf.Rad2Deg;

			control.FireProjectile(projectileAngle);
		}
	}
	
	public void SetLeftStick(Touch stickInfo){
		if(stickInfo.phase != TouchPhase.Ended){
			force = stickInfo.position - stickAOrigin;
			
			//Get force of movement and clamp it to 50
			forceMovement = force.magnitude;
			// Force is the distance from the fixed left centre, capped at 50.
			if(forceMovement > 50) forceMovement = 50;

			//take the local distance of the touch from the stick centre
			stickA.x = stickInfo.position.x - leftStickCentre;
			stickA.y = stickInfo.position.y - stickVerticalCentre;

			stickA.Normalize();
		}
		else{
			stickA =  Vector2.zero;
		}
	}
	
	public void SetRightStick(Touch stickInfo){
		if(stickInfo.phase != TouchPhase.Ended){
			stickB.x = stickInfo.position.x - rightStickCentre;
			stickB.y = stickInfo.position.y - stickVerticalCentre;
			
			stickB.Normalize();
		}
		else{
			stickB =  Vector2.zero;
		}
	}
}
