/*
 * Holds the HUD widgets and shows cat chat messages for five seconds, with a sound chosen by
 * state. Also shows warning text and mirrors isCrashAlert onto the crash warning object. init
 * resets the warning and crash state before play.
 */
using UnityEngine;

public class Hud : MonoBehaviour {

	public const int NORMAL = 0;
	public const int SCARED = 1;
	public const int ANNOUNCE = 2;
	
	public GameObject groundLine;
	public GameObject guideLine;
	public GameObject warningDisplay;
	public GameObject crashWarning;
	public GameObject landingGearObject;
	public GameObject distanceObject;
	public GameObject airportHeightObject;
	public GameObject autoPilotBut;
	
	public Transform airportGuide;

	public Transform aircraftGuide;
	
	public tk2dSprite marker;
	public tk2dTextMesh distanceTxt;
	public tk2dTextMesh speedTxt;
	public tk2dTextMesh warningTxt;
	public tk2dTextMesh fuelTxt;
	public tk2dTextMesh altitudeTxt;
	public tk2dTextMesh altitudeAirportTxt;
	public tk2dTextMesh landingGearStateTxt;
	public tk2dTextMesh catChatTxt;
	public tk2dTextMesh autoPilotTxt;
	public tk2dTextMesh cameraTxt;
	
	public bool isCrashAlert =false;
	
	bool currentCrashState;
	
	float catTimer;

	// Use this for initialization
	void Start () {
		
		
	}
	
	public void init () {
		catChatTxt.gameObject.SetActive(false);
		
		warningDisplay.SetActive(false);
		// Both flags are reset together so the next Update does not toggle the warning.
		currentCrashState = isCrashAlert =false;
		crashWarning.SetActive(false);
	}
	
	public void updateCatChat (string txt, int state) {
		// A new message is accepted only when less than 4 seconds remain of the previous one.
		// Example: after a message at t = 0, one at t = 0.5 is dropped and one at t = 1.2 replaces
		// it.
		if (catTimer < 4) {
			catChatTxt.text = txt;
			catChatTxt.gameObject.SetActive(true);
			catTimer = 5;
			switch (state) {
			case Hud.ANNOUNCE:
				Main.instance.soundHandler.playAudio(Main.instance.soundHandler.announcement, Vector3.zero);
				Main.instance.soundHandler.playAudio(Main.instance.soundHandler.catNormal, Vector3.zero);
				break;
			case Hud.SCARED:
				Main.instance.soundHandler.playAudio(Main.instance.soundHandler.catScared, Vector3.zero);
				break;
			case Hud.NORMAL:
				Main.instance.soundHandler.playAudio(Main.instance.soundHandler.catNormal, Vector3.zero);
				break;
			}
		}
	}
	
	public void updateWarning (string txt) {
		warningTxt.text = txt;
		warningDisplay.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		if (catTimer >0) {
			catTimer-= Time.deltaTime;
			if (catTimer <=0) {
				catChatTxt.gameObject.SetActive(false);
			}
		}
		
		// The object is touched only when the flag changes, so isCrashAlert can be set every
		// frame.
		if (currentCrashState != isCrashAlert) {
			currentCrashState = isCrashAlert;
			crashWarning.SetActive(currentCrashState);
		}
	}
	
}
