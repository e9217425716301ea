/*
 * Announces game modes that the current flight time has just unlocked, and runs a small panel flow
 * of unlock, enjoy, rate and thanks sub-screens. init compares flightTime against each listed mode
 * selector's requirement. For each match it clears that selector's showUnlocked flag, so an unlock
 * is announced only once. If anything matched, the panel opens on the unlock sub-screen. Every
 * sub-screen switch goes through hideAll first, so at most one sub-screen is visible.
 */
using UnityEngine;

public class rateScreen : MonoBehaviour {

	public GameObject unlockScreen;
	public GameObject enjoyScreen;
	public GameObject doRateScreen;
	public GameObject thanksScreen;

	public tk2dTextMesh unlockText;
	public tk2dSprite unlockIcon;

	// Use this for initialization
	void Start () {

	}
	
	public void init(){
		bool isUnlocked=false;
		// When several modes cross their thresholds together, later checks overwrite the icon and
		// text, so only the last match is displayed. Every matching flag is still cleared.
		if(Main.instance.gameMode.heliFree.showUnlocked && Main.instance.flightTime>=Main.instance.gameMode.heliFree.flightTimeRequired){
			Main.instance.gameMode.heliFree.showUnlocked=false;
			// This sprite index matches the one gameModeSelector uses for the same aircraft type,
			// so the icon agrees with the menu tile.
			unlockIcon.SetSprite(25);
			unlockText.text="Free Flight";
			isUnlocked=true;
		}
		
		if(Main.instance.gameMode.heliRandom.showUnlocked && Main.instance.flightTime>=Main.instance.gameMode.heliRandom.flightTimeRequired){
			Main.instance.gameMode.heliRandom.showUnlocked=false;
			unlockIcon.SetSprite(25);
			unlockText.text="Random";
			isUnlocked=true;
		}
		
		if(Main.instance.gameMode.privateNormal.showUnlocked && Main.instance.flightTime>=Main.instance.gameMode.privateNormal.flightTimeRequired){
			Main.instance.gameMode.privateNormal.showUnlocked=false;
			unlockIcon.SetSprite(26);
			unlockText.text="Campaign";
			isUnlocked=true;
		}
		
		if(Main.instance.gameMode.privateFree.showUnlocked && Main.instance.flightTime>=Main.instance.gameMode.privateFree.flightTimeRequired){
			Main.instance.gameMode.privateFree.showUnlocked=false;
			unlockIcon.SetSprite(26);
			unlockText.text="Free Flight";
			isUnlocked=true;
		}
		
		if(Main.instance.gameMode.privateRandom.showUnlocked && Main.instance.flightTime>=Main.instance.gameMode.privateRandom.flightTimeRequired){
			Main.instance.gameMode.privateRandom.showUnlocked=false;
			unlockIcon.SetSprite(26);
			unlockText.text="Random";
			isUnlocked=true;
		}
		
		if(Main.instance.gameMode.commercialNormal.showUnlocked && Main.instance.flightTime>=Main.instance.gameMode.commercialNormal.flightTimeRequired){
			Main.instance.gameMode.commercialNormal.showUnlocked=false;
			unlockIcon.SetSprite(24);
			unlockText.text="Campaign";
			isUnlocked=true;
		}
		
		if(Main.instance.gameMode.commercialFree.showUnlocked && Main.instance.flightTime>=Main.instance.gameMode.commercialFree.flightTimeRequired){
			Main.instance.gameMode.commercialFree.showUnlocked=false;
			unlockIcon.SetSprite(24);
			unlockText.text="Free Flight";
			isUnlocked=true;
		}
		
		if(Main.instance.gameMode.commercialRandom.showUnlocked && Main.instance.flightTime>=Main.instance.gameMode.commercialRandom.flightTimeRequired){
			Main.instance.gameMode.commercialRandom.showUnlocked=false;
			unlockIcon.SetSprite(24);
			unlockText.text="Random";
			isUnlocked=true;
		}
		
		if(Main.instance.gameMode.cargoNormal.showUnlocked && Main.instance.flightTime>=Main.instance.gameMode.cargoNormal.flightTimeRequired){
			Main.instance.gameMode.cargoNormal.showUnlocked=false;
			unlockIcon.SetSprite(23);
			unlockText.text="Campaign";
			isUnlocked=true;
		}
		
		if(Main.instance.gameMode.cargoFree.showUnlocked && Main.instance.flightTime>=Main.instance.gameMode.cargoFree.flightTimeRequired){
			Main.instance.gameMode.cargoFree.showUnlocked=false;
			unlockIcon.SetSprite(23);
			unlockText.text="Free Flight";
			isUnlocked=true;
		}
		
		if(Main.instance.gameMode.cargoRandom.showUnlocked && Main.instance.flightTime>=Main.instance.gameMode.cargoRandom.flightTimeRequired){
			Main.instance.gameMode.cargoRandom.showUnlocked=false;
			unlockIcon.SetSprite(23);
			unlockText.text="Random";
			isUnlocked=true;
		}
		
		// If nothing unlocked, the panel keeps whatever active state it already had; SuccessScreen
		// deactivates it before calling init.
		if(isUnlocked){
			gameObject.SetActive(true);
			initUnlock();
		}
	}
	
	void hideAll(){
		unlockScreen.SetActive(false);
		enjoyScreen.SetActive(false);
		doRateScreen.SetActive(false);
		thanksScreen.SetActive(false);
	}
	
	void initUnlock(){
		hideAll();
		unlockScreen.SetActive(true);
	}
	
	void initEnjoy(){
		// Once the rated flag is set by doRate, the enjoy question is skipped and the panel closes
		// instead.
		if(PlayerPrefs.GetInt("rated",0)==0){
			hideAll();
			enjoyScreen.SetActive(true);
		}else{
			close();
		}
	}
	
	void initRate(){
		hideAll();
		doRateScreen.SetActive(true);
	}
	
	void initThanks(){
		hideAll();
		thanksScreen.SetActive(true);
	}
	
	void doRate(){
		initThanks();
		// The flag is stored before the store page opens, so any later initEnjoy closes straight
		// away.
		PlayerPrefs.SetInt("rated",1);
		Application.OpenURL("market://details?id=com.evratro.flightsimplanepark");
		AVAndroidInterface.RateGame("Flight Simulator Plane Parking","com.evratro.flightsimplanepark");
	}
	
	void close(){
		gameObject.SetActive(false);
		hideAll();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
