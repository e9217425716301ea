/*
 * Central scene controller, reachable through the static instance that Awake sets. It switches
 * between the menu screens and the in-flight game screen. Start loads saved progress and ad
 * counters from PlayerPrefs, starts the ad services and opens the main menu. Each screen entry
 * ends any running mission and calls hideAll before it activates its own screen and music. The
 * mission entry points fill activeMission and call startGame, which builds the sea grid once and
 * then runs the mission's init. The *Ads variants set showAds, and Update then shows an
 * interstitial once one is ready.
 */
using UnityEngine;

using static AVAndroidInterface;
	
public class Main : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake; MainMenu, MissionObject and Paralax read it from their Start and Update.
	/// </summary>
	public static Main instance;
	
	public const int GAME_MODE_CAMPAIGN = 0, GAME_MODE_RANDOM = 1, GAME_MODE_FREE = 2;
	
	public GamePad 		gamePad;
	public MoreGamesPage	 			moreGames;
	public gameModeScreen			 	gameMode;
	public LevelSelect 					levelSelect;
	public GameScreen 					gameScreen;
	public MainMenu 					mainMenu;
	public GameObject					adverts;
	
	public SoundHandler					soundHandler;
	public Camera						gameCam;
	public tk2dCamera					UICam;
	public Paralax						sea;
	public Weather						weather;
	
	/// <summary>
	/// The single mission in play; every entry point calls its end, which destroys its aircraft and
	/// the mission object, before replacing it or leaving the game screen.
	/// </summary>
	public MissionObject				activeMission;
	
	public GameObject					damagedPrefab;
	public GameObject					explodePrefab;
	public int							flightTime;
	
	public bonusRing					ring;
	public ParticleSystem				boostEffect;
	
	public AirportData[]				airportList;
	public MissionObject[]				privatePlaneMissions;
	public MissionObject[]				heliMissions;
	public MissionObject[]				jetplaneMissions;
	public MissionObject[]				antonovMissions;
	
	public int							heliAdsCounter;
	
	public int 							completedAdsCounter;
	public int 							propellerAdsCounter;
	public int 							commercialAdsCounter;
	public int 							cargoAdsCounter;
	
	/// <summary>
	/// Request flag consumed by Update; it stays set until an interstitial is actually ready.
	/// </summary>
	public bool							showAds = false;
	
	public string[]						aviationFacts;
	
	public int 							heliCompleted;
	public int							privateCompleted;
	public int							airlinerCompleted;
	public int							cargoCompleted;
	
	/// <summary>
	/// Guards startGame so the sea tiles are created only on the first game start.
	/// </summary>
	private bool initFirst = true;
	void  Start (){
		heliCompleted = PlayerPrefs.GetInt("heliCompleted",0);
		privateCompleted = PlayerPrefs.GetInt("privateCompleted",0);
		airlinerCompleted = PlayerPrefs.GetInt("airlinerCompleted",0);
		cargoCompleted = PlayerPrefs.GetInt("cargoCompleted",0);
		
		flightTime = PlayerPrefs.GetInt("flightTime",0);
		heliAdsCounter = PlayerPrefs.GetInt("heliAdsCounter",0);
		propellerAdsCounter = PlayerPrefs.GetInt("propellerAdsCounter",0);
		commercialAdsCounter = PlayerPrefs.GetInt("commercialAdsCounter",0);
		cargoAdsCounter = PlayerPrefs.GetInt("cargoAdsCounter",0);
		
		InHouseAds.instance.GetXMLFromServer();
		AVAdMobManager.Instance.CreateAdMobInterstitials();
		AVAdMobManager.Instance.ShowBanner();
		
		initMainMenu();
	}
	/// <summary>
	/// Linear search by ID; it logs and returns null when no airport matches, so callers must
	/// handle null.
	/// </summary>
	public AirportData getAirportByID(int airportID){
		for (int i =0;i<airportList.Length;i++)
			if(airportList[i].airportID==airportID)
				return airportList[i];
		
		UnityEngine.Debug.Log("airport id: "+airportID+" missing");
		return null;
	}

	void Awake(){
		instance = this;
	}

	void initMoreGames(){
		moreGames.init();
	}

	public void registerRandom(){
	}
	

	/// <summary>
	/// Only this screen re-enables the adverts object that hideAll turns off.
	/// </summary>
	public void initMainMenu(){
		if(activeMission!=null)
			activeMission.end();
		hideAll();
		
		soundHandler.playMusic(soundHandler.menuMusic);
		mainMenu.init();
		
		adverts.SetActive(true);
	}
	
	/// <summary>
	/// The interstitial appears on a later frame, from Update, once AdMob reports it is ready.
	/// </summary>
	public void initLevelSelectAds(){
		showAds = true;
		initLevelSelect();
	}
	public void initLevelSelect(){
		if(activeMission!=null)
			activeMission.end();
		hideAll();
		
		soundHandler.playMusic(soundHandler.menuMusic);
		levelSelect.init();
	}
	
	public void initGameModeAds(){
		showAds = true;
		initGameMode();
	}
	public void initGameMode(){
		if(activeMission!=null)
			activeMission.end();
		hideAll();
		
		soundHandler.playMusic(soundHandler.menuMusic);
		gameMode.init();
	}

	void nextLevel(){
		levelSelect.nextLevel();
	}

	/// <summary>
	/// A null target yields a random airliner mission; otherwise the prefab is cloned, so end
	/// destroys the copy rather than the template.
	/// </summary>
	public void initMission(MissionObject missionTarget){
		// activeMission if exists
		if(activeMission!=null)
			activeMission.end();

		if (missionTarget == null) {
			activeMission = gameScreen.generateRandomMission (Aircraft.AIRLINER);
		} else {
			activeMission = (MissionObject) MonoBehaviour.Instantiate(missionTarget);
		}
		
		startGame();
	}
	
	public void initRandomMission(int aircraftID){
		// activeMission if exists
		if(activeMission!=null)
			activeMission.end();

		activeMission = gameScreen.generateRandomMission (aircraftID);
		
		startGame();
	}

	/// <summary>
	/// A null targetAirport makes MissionObject.init treat this as free flight, which skips rings
	/// and target HUD. The int.MaxValue timers mean fuel and the emergency countdown effectively
	/// never run out.
	/// </summary>
	public void freeFlightMission(int aircraftMode){
		if(activeMission!=null)
			activeMission.end();
		
		AdColony.showVideoNoDialog();
		activeMission = gameScreen.generateRandomMission (aircraftMode);
		activeMission.timer = activeMission.emergencyTimer = int.MaxValue;
		activeMission.flightReward=0;
		activeMission.numRings=0;
		activeMission.weather=Weather.CLEAR;
		activeMission.missionDesc="Free Flight";
		activeMission.targetAirport = null;
		startGame();
	}

	void startGame(){
		hideAll();

		soundHandler.playMusic(soundHandler.gameNormalMusic);

		gameScreen.gameObject.SetActive(true);
		// Lays out a 3x3 grid of sea tiles spaced Paralax.size apart from the camera's position,
		// for example x offsets of 0, 2000 and 4000. They are parented to gameScreen, so they hide
		// with it, and Paralax wraps each tile by three sizes.
		if (initFirst) {
			Vector3 start = gameCam.transform.position;
			for(int i=0;i<3;i++){
				for(int j=0;j<3;j++){
					Paralax curSea = (Paralax)MonoBehaviour.Instantiate(sea);
					curSea.transform.position = new Vector3(start.x + i * Paralax.size,24f,start.z+ j*Paralax.size);
					curSea.transform.parent = gameScreen.transform;
				}
			}

			initFirst = false;
		}
		activeMission.init();
	}

	/// <summary>
	/// moreGames is not hidden here.
	/// </summary>
	void hideAll(){
		mainMenu.gameObject.SetActive(false);
		gameMode.gameObject.SetActive(false);
		levelSelect.gameObject.SetActive(false);
		gameScreen.gameObject.SetActive(false);
		adverts.SetActive(false);
	}

	/// <summary>
	/// Polled every frame so a pending ad request waits until AdMob has an interstitial loaded.
	/// </summary>
	void Update(){
		
		if(showAds && AVAdMobManager.Instance.IsAdMobInterstitialReady()){
			AVAdMobManager.Instance.ShowAbMobIntersitial();	
			showAds = false;
		}
	}

}
