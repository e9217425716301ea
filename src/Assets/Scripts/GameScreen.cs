/*
 * Switches between the HUD, fail and success screens, always hiding every panel first. Forwards
 * button input to the active mission's aircraft and cycles three camera modes, keeping the HUD
 * label in step. generateRandomMission clones the mission template and fills in the aircraft,
 * airports, rings, reward, timer, weather and emergency from the aircraft type.
 */
using UnityEngine;

public class GameScreen : MonoBehaviour {

	public const int BACK_CAMERA = 0;
	public const int COCKPIT_CAMERA = 1;
	public const int LANDING_CAMERA = 2;
	
	/// <summary>
	/// Indexes the three camera constants; changeCamera wraps 2 back to 0.
	/// </summary>
	public int cameraMode = 0;
	
	public MissionObject missionMain;
	
	public Jetplane airliner;
	public Antonov antonov;
	public Helicopter helicopter;
	public PropellerPlane privatePlane;

	public Hud HUD;
	
	public GameObject gameInterface;
	public GameObject failScreen;
	public SuccessScreen successScreen;
	
	public AirportData[] heliLandings;
	public AirportData[] airlinerLandings;
	public AirportData[] privatePlaneLandings;
	public AirportData[] antonovLandings;
	
	public WeatherPoint[] weatherPoints;
	
	void Start () {
		// Found in the scene at start, which replaces any value assigned in the inspector.
		weatherPoints = FindObjectsOfType<WeatherPoint>();
	}
	
	public void restart () {
		Main.instance.soundHandler.playMusic(Main.instance.soundHandler.gameNormalMusic);
		Main.instance.activeMission.restart();
	}
	
	public void setupGameScreen () {
		
		hideAll ();
		Main.instance.adverts.SetActive(false);
		updateCameraText();
		HUD.gameObject.SetActive(true);
		gameInterface.SetActive(true);
		Main.instance.gamePad.leftPad.forceReset();
		Main.instance.gamePad.rightPad.forceReset();
		
		// Autopilot is offered only outside free flight.
		HUD.autoPilotBut.SetActive(!Main.instance.activeMission.freeFlight);
		
	}
	
	public void setupFailScreen () {
		hideAll ();
		Main.instance.mainMenu.ads.refreshAdvert();
		Main.instance.adverts.SetActive(true);
		failScreen.SetActive(true);
	}
	
	public void setupSuccessScreen () {
		hideAll ();
		Main.instance.soundHandler.playMusic(Main.instance.soundHandler.menuMusic);
		successScreen.init();
	}
	
	void hideAll () {
		HUD.gameObject.SetActive(false);
		gameInterface.SetActive(false);
		failScreen.SetActive(false);
		successScreen.gameObject.SetActive(false);
	}
	
	void landingGearToggle () {
		Main.instance.activeMission.aircraft.landingGearToggle();
	}
	
	void toggleAutoPilot () {
		Main.instance.activeMission.aircraft.toggleAutopilot();
	}
	
	void changeCamera () {
		cameraMode =(cameraMode+1)%3;
		updateCameraText();
	}
	
	void backToMenu () {
		// Free flight returns to the game mode menu; missions return to level select.
		if (Main.instance.activeMission.freeFlight) {
			Main.instance.initGameMode();
		} else {
			Main.instance.initLevelSelect();
		}
	}
	
	void updateCameraText () {
		switch (cameraMode) {
		case BACK_CAMERA:
			HUD.cameraTxt.text ="Back";
			break;
		case COCKPIT_CAMERA:
			HUD.cameraTxt.text ="Cockpit";
			break;
		case LANDING_CAMERA:
			HUD.cameraTxt.text ="Landing";
			break;
		}
		
	}
	
	
	/// <summary>
	/// Each random pick of airports, weather and emergency happens here, so repeated calls yield
	/// different missions.
	/// </summary>
	public MissionObject generateRandomMission (int aircraftType) {
		
		MissionObject result = (MissionObject)Instantiate(missionMain);
		
		AirportData[] airportOptions;
		int baseReward = 0;
		float rewardDistance = 0;
		// Only the helicopter and the private plane get a distance cap; the other types are
		// effectively unlimited.
		float maxFlightDistance = int.MaxValue;
		
		
		float timeForRing = 100;
		
		switch (aircraftType) {
		case Aircraft.AIRLINER:
			result.mainAircraft = airliner;
			airportOptions = airlinerLandings;
			baseReward = 300;
			rewardDistance = 0.07f; 
			timeForRing = 600;
			break;
		case Aircraft.ANTONOV:
			baseReward = 400;
			rewardDistance = 0.12f;
			timeForRing = 700;
			result.mainAircraft = antonov;
			airportOptions= antonovLandings;
			break;
		case Aircraft.HELICOPTER:
			baseReward = 50;
			rewardDistance = 0.1f; 
			timeForRing = 70;
			
			result.mainAircraft = helicopter;
			// The helicopter has a 30% chance to fly between any airports in the full list.
			if (Random.value < 0.3f) {
				airportOptions = Main.instance.airportList;
			} else {
				airportOptions = heliLandings;
			}
			maxFlightDistance = 2500;
			break;
		default:
			timeForRing = 150;
			baseReward = 80;
			rewardDistance = 0.17f;
			result.mainAircraft = privatePlane;
			airportOptions = privatePlaneLandings;
			maxFlightDistance = 8000;
			break;
		}
		
		
		
		int spawnNum = Random.Range(0, airportOptions.Length);
		int targetNum = Random.Range(0, airportOptions.Length);
		result.targetAirport = airportOptions[targetNum];
		int checkCount = 0;
		
		Vector3 pos = Vector3.zero;
		
		bool firstTest = true;
		// Redraws spawn until it differs from the target index and lies within maxFlightDistance
		// horizontally, with height ignored. After five failed draws, the target is redrawn too.
		while (firstTest) {
			spawnNum = Random.Range(0, airportOptions.Length);
			result.spawnAirport = airportOptions[spawnNum];
			pos = result.targetAirport.transform.position-result.spawnAirport.transform.position;
			pos.y =0;
			
			if (pos.magnitude <=maxFlightDistance && spawnNum!=targetNum) {
				firstTest = false;
			} else {
				checkCount++;
				if (checkCount ==5) {
					targetNum = Random.Range(0, airportOptions.Length);
					result.targetAirport = airportOptions[targetNum];
					checkCount =0;
				}
			}
		}
		
		// Example: a private plane over 4000 units gets floor(0.8 * 4000 / 150) = 21 rings; any
		// count under 5 becomes none.
		result.numRings = Mathf.FloorToInt((0.8f* pos.magnitude)/timeForRing);
		if (result.numRings < 5) {
			result.numRings = 0;
		}
		
		// The difficulty term uses integer division. Example for a private plane, 4000 units and
		// difficulty 2: 80 + floor(680 + 160/50 = 3) = 763 reward, and a requirement of (int)(763
		// * 2.5) = 1907.
		result.flightReward =	 baseReward + Mathf.FloorToInt((pos.magnitude*rewardDistance)+(result.targetAirport.difficulty *baseReward/50));
		result.flightRequirement = (int)(result.flightReward * 2.5f);
		
		result.timer = pos.magnitude/result.mainAircraft.maxFowardSpeed;
		
		result.spawnAirportID = result.spawnAirport.airportID;
		result.targetAirportID = result.targetAirport.airportID;
		
		if (Random.value < 0.2f) {//bad weather!
			result.weather = Random.Range(0,1);
		}
		
		result.missionDesc = "Fly from "+result.spawnAirport.locationName+" to "+result.targetAirport.locationName;
		
		result.timer = 60 + (result.timer *1.1f);
		
		// The emergency bonus is a quarter of the base reward, and it fires at 70–95% of the final
		// timer.
		if (Random.value < 0.1f) {
			//10% chance to have an emergency
			result.flightReward+= Mathf.FloorToInt(baseReward*0.25f);
			result.emergencyTimer = result.timer * (0.7f+(Random.value/4));
		}
		
		return result;
	}
	
	
	void Update () {
	
	}
}
