/*
 * Chooses which input components on this object are active for the current platform: touch on
 * Android and iOS, keyboard and controller pad elsewhere, and the Xperia reader on Android only
 * when the settings report an Xperia device. Start finds the components and applies the choice,
 * DisableControls switches them all off, and EnableControls reruns Start to restore the platform's
 * set.
 */
using System;
using UnityEngine;


[Serializable]
public class inputPlatformHandler : MonoBehaviour{

	public GameObject leftstick;
	public GameObject rightstick;

	private inputDesktop desktopControls;
	private inputTouchJoypad touchControls;
	private inputXperia xperiaControls;
	private inputControllerPad joystickControls;
	private inputZeemote zeemoteControls;
	private globalSettings globSettings;
	
	/// <summary>
	/// Comes from globalSettings.IsXperiaDevice(), and is false when no globalSettings object is
	/// found.
	/// </summary>
	private bool useXperia;
	
    public void Start(){
		
		globSettings = (globalSettings)UnityEngine.Object.FindObjectOfType(typeof(globalSettings));
		if (globSettings != null) {
			useXperia = (((globalSettings)globSettings.GetComponent(typeof(globalSettings))).IsXperiaDevice());
		} else {
			useXperia = false;
		}
		
		if (Debug.isDebugBuild) Debug.Log("Use Xperia: " + useXperia);

		joystickControls = (inputControllerPad)GetComponent(typeof(inputControllerPad));
		desktopControls = (inputDesktop)GetComponent(typeof(inputDesktop));
		touchControls = (inputTouchJoypad)GetComponent(typeof(inputTouchJoypad));
		xperiaControls = (inputXperia)GetComponent(typeof(inputXperia));
		zeemoteControls = (inputZeemote)GetComponent(typeof(inputZeemote));
		
		// Android uses touch input with the on-screen stick objects hidden, and only this branch
		// switches Zeemote on.
		if(Application.platform == RuntimePlatform.Android && Application.platform != RuntimePlatform.OSXEditor)
		{
			desktopControls.enabled = false;
			joystickControls.enabled = false;
			touchControls.enabled = true;
			
			leftstick.active = false;
			rightstick.active = false;
			
			if(!useXperia)
			{
				if (Debug.isDebugBuild) Debug.Log("Xperia DISABLED in input handler");
				xperiaControls.enabled = false;
			}
			else
			{
				if (Debug.isDebugBuild) Debug.Log("Xperia ENABLED in input handler");
				xperiaControls.enabled = true;
			}
			
			//Zeemote Controller Plugin enabled by default, disabled by game
			//controller scene if Zeemote support not required/enabled
			zeemoteControls.enabled = true;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (Debug.isDebugBuild) Debug.Log("Running on iOS");
			desktopControls.enabled = false;
			joystickControls.enabled = false;
			touchControls.enabled = true;

			// iOS shows the stick objects and leaves Zeemote in whatever state it already had.
			leftstick.active = true;
			rightstick.active = true;

			xperiaControls.enabled = false;
		}
		else
		{
			joystickControls.enabled = true;
			desktopControls.enabled = true;
			touchControls.enabled = false;
			xperiaControls.enabled = false;

			leftstick.active = false;
			rightstick.active = false;
		}
	}

	//This lets us disable control with the touch controls then start it again
	//from the pause or gameover GUI.
	public void DisableControls(){
		// The countdown calls this when time runs out, and everything stays off until
		// EnableControls is called.
		desktopControls.enabled = false;
		joystickControls.enabled = false;
		touchControls.enabled = false;

		leftstick.active = false;
		rightstick.active = false;

		xperiaControls.enabled = false;

		zeemoteControls.enabled = false;
	}

	public void EnableControls() {
		// Rerunning Start repeats the lookups and the platform choice, so controls come back as
		// they were at startup.
		Start();
	}
}
