/*
 * A single game-mode tile. Start labels the tile from aircraftType and mode. init shows it as
 * locked or unlocked by comparing Main.instance.flightTime with flightTimeRequired. selected acts
 * only when the tile is unlocked: free flight starts a mission directly, while campaign and random
 * pass the aircraft, mode and requirement to the level select and rebuild it.
 */
using UnityEngine;

public class gameModeSelector : MonoBehaviour {

	public int flightTimeRequired=0;
	public int aircraftType;
	public int mode;
	
	public tk2dSprite icon;
	public tk2dTextMesh gameModeTxt;
	public tk2dTextMesh titleTxt;
	public tk2dTextMesh requireTxt;
	
	public GameObject locked;
	public GameObject unlocked;
	bool isUnlocked=false;
	
	/// <summary>
	/// Cleared when init finds the tile already unlocked, or when rateScreen announces it.
	/// rateScreen therefore only announces modes whose unlock has not yet been seen.
	/// </summary>
	public bool showUnlocked=true;
	
	// Use this for initialization
	void Start () {
		switch(aircraftType){
			case Aircraft.PRIVATE_PLANE:
				titleTxt.text="Private Plane";
				icon.SetSprite(26);
			break;
			case Aircraft.HELICOPTER:
				titleTxt.text="Helicopter";
				icon.SetSprite(25);
			break;
			case Aircraft.AIRLINER:
				titleTxt.text="Commercial Plane";
				icon.SetSprite(24);
			break;
			case Aircraft.ANTONOV:
				
				titleTxt.text="Cargo Plane";
				icon.SetSprite(23);
			break;
		}
		
		switch(mode){
			case Main.GAME_MODE_CAMPAIGN:
				gameModeTxt.text="Campaign";
			break;
			case Main.GAME_MODE_RANDOM:
				gameModeTxt.text="Random";
			break;
			case Main.GAME_MODE_FREE:
				gameModeTxt.text="Free Flight";
			break;
		}
		
		requireTxt.text="Require\n"+flightTimeRequired.ToString()+" Flight Time";
	}
	
	public void init(){
		locked.SetActive(false);
		unlocked.SetActive(false);
		// A requirement of 0, the default, is always met.
		if(Main.instance.flightTime>=flightTimeRequired){
			isUnlocked=true;
			showUnlocked=false;
			icon.color=Color.white;
			unlocked.SetActive(true);
		}
		else{
			isUnlocked=false;
			icon.color=Color.black;
			locked.SetActive(true);
		}
	}
	
	void selected(){
		if(isUnlocked){
			if(mode==Main.GAME_MODE_FREE){
				Main.instance.freeFlightMission(aircraftType);
			}else{
				Main.instance.levelSelect.aircraftMode=aircraftType;
				// Any mode other than campaign that reaches this branch sets isCampaign to false.
				Main.instance.levelSelect.isCampaign=mode==Main.GAME_MODE_CAMPAIGN;
				Main.instance.levelSelect.currentPage=0;
				Main.instance.levelSelect.addRequirement=flightTimeRequired;
				
				Main.instance.levelSelect.rebuild();
				
				Main.instance.initLevelSelectAds();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
