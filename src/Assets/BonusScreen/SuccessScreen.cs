/*
 * Shows the end-of-mission reward screen. init adds the mission's flight reward and ring bonus to
 * Main.instance.flightTime, saves that total and any campaign progress to PlayerPrefs, and resets
 * the buttons and the advert prompt. Update then counts the displayed total up toward targetBonus
 * each frame. After addBonus is called, Update also polls for an advert for up to three seconds,
 * and if one shows it adds a further quarter of the reward. checkRate runs after each credit, so
 * the unlock panel sees the new flight time.
 */
using UnityEngine;

public class SuccessScreen : MonoBehaviour {

	public tk2dTextMesh totalTimeText;
	public tk2dTextMesh gainedTimeText;
	public tk2dTextMesh requestText;
	
	public rateScreen RateScreen;
	public GameObject tryAgainButton;
	public GameObject nextLevelButton;
	
	public GameObject prompt;
	
	bool canAddBonus=true;
	
	int currentBonus;
	int targetBonus;
	
	float checkAdvTimer;
	
	bool checkingAdvert;
	
	int add;

	// Use this for initialization
	void Start () {
	}
	
	public void init(){
		gameObject.SetActive(true);
		canAddBonus=true;
		checkingAdvert=false;
		checkAdvTimer=0;
	
		currentBonus=Main.instance.flightTime;
		// targetBonus is the final total. currentBonus starts at the old total so that Update can
		// animate the difference.
		targetBonus=Main.instance.flightTime+Main.instance.activeMission.flightReward;
		// Per-frame step of the counting animation. A reward of 1000 gives ceil(5)+1 = 6, so the
		// total climbs 6 per frame; the +1 keeps the step at 1 when the reward is 0.
		add=Mathf.CeilToInt(Main.instance.activeMission.flightReward * .005f)+1;
		
		totalTimeText.text="Total: "+currentBonus.ToString()+" Flying Time";
		gainedTimeText.text="You earned: "+Main.instance.activeMission.flightReward.ToString()+" Flying Time";
		if(Main.instance.activeMission.flightBonus>0){
			// Collecting every ring doubles the ring bonus; for example, a flightBonus of 3 adds 6
			// instead of 3.
			if(Main.instance.activeMission.numRingPicked==Main.instance.activeMission.numRings){
				//picked all the rings
				gainedTimeText.text+="\nCollected all the rings +"+(Main.instance.activeMission.flightBonus*2).ToString();
				targetBonus+=Main.instance.activeMission.flightBonus*2;
			}else{
				gainedTimeText.text+="\n"+Main.instance.activeMission.numRingPicked+" rings +"+Main.instance.activeMission.flightBonus;
				targetBonus+=Main.instance.activeMission.flightBonus;
			}
		}
		// The credit is applied to the stored total at once; the counting in Update only affects
		// what is displayed.
		Main.instance.flightTime=targetBonus;
		
		tryAgainButton.SetActive(true);
		nextLevelButton.SetActive(true);
		
		RateScreen.gameObject.SetActive(false);
		// checkRate runs after flightTime is updated, so newly reached unlock thresholds are
		// detected.
		checkRate();
		
		prompt.SetActive(false);
		
		requestText.gameObject.SetActive(true);
		
		requestText.text = "Watch Advert for extra 25%?";
		
		if(!Main.instance.levelSelect.isCampaign){
			Main.instance.registerRandom(); //free flight or random
		}
		
		switch(Main.instance.activeMission.aircraft.aircraftType){
			case Aircraft.HELICOPTER:
				if(Main.instance.levelSelect.isCampaign){
					// Campaign progress only advances when the finished level index equals the
					// completed count, that is, the next uncompleted level. Replaying an earlier
					// level leaves the count unchanged.
					if(Main.instance.levelSelect.levelSelected==Main.instance.heliCompleted){
						Main.instance.heliCompleted++;
						PlayerPrefs.SetInt("heliCompleted",Main.instance.heliCompleted);
						Main.instance.levelSelect.updateCompleted();


					}
				}else{
					
				}
			break;
			case Aircraft.AIRLINER:
				if(Main.instance.levelSelect.isCampaign && Main.instance.levelSelect.levelSelected==Main.instance.airlinerCompleted){
					Main.instance.airlinerCompleted++;
					PlayerPrefs.SetInt("airlinerCompleted",Main.instance.airlinerCompleted);
					Main.instance.levelSelect.updateCompleted();
				}
			break;
			case Aircraft.ANTONOV:
				if(Main.instance.levelSelect.isCampaign && Main.instance.levelSelect.levelSelected==Main.instance.cargoCompleted){
					Main.instance.cargoCompleted++;
					PlayerPrefs.SetInt("cargoCompleted",Main.instance.cargoCompleted);
					Main.instance.levelSelect.updateCompleted();
				}
			break;
			case Aircraft.PRIVATE_PLANE:
				if(Main.instance.levelSelect.isCampaign && Main.instance.levelSelect.levelSelected==Main.instance.privateCompleted){
					Main.instance.privateCompleted++;
					PlayerPrefs.SetInt("privateCompleted",Main.instance.privateCompleted);
					Main.instance.levelSelect.updateCompleted();
				}
			break;
		}
		
		Main.instance.mainMenu.ads.refreshAdvert();
		
		Main.instance.adverts.SetActive(true);
		
		PlayerPrefs.SetInt("flightTime",Main.instance.flightTime);
		PlayerPrefs.Save();
	}
	
	void addBonus(){
		if(canAddBonus){
			tryAgainButton.SetActive(false);
			nextLevelButton.SetActive(false);
			checkingAdvert=canAddBonus;
			requestText.text="Requesting advert...";
			// Opens a three-second window in which Update polls for an advert; both buttons stay
			// hidden until the poll resolves.
			checkAdvTimer=3;	
		}
	}
	
	void dismissPrompt(){
		tryAgainButton.SetActive(true);
		nextLevelButton.SetActive(true);
		requestText.text="Watch Advert for extra 25%?";
		prompt.SetActive(false);
	}
	
	void checkRate(){
		RateScreen.init();
	}
	
	void Update () {
		// Mathf.Min stops the displayed total at targetBonus, so it never overshoots when add does
		// not divide the difference evenly.
		currentBonus=Mathf.Min(currentBonus+add,targetBonus);
		totalTimeText.text="Total: "+currentBonus.ToString()+" Flying Time";
		
		if(checkingAdvert){
			// When the window runs out with no advert available, the prompt appears and the
			// buttons stay hidden until dismissPrompt restores them.
			if(checkAdvTimer<=0)
			{//no response
				tryAgainButton.SetActive(false);
				nextLevelButton.SetActive(false);
				prompt.SetActive(true);
				checkingAdvert=false;
			}
			else
			{
				if(AVAndroidInterface.AdColony.adAvailable()){
					checkingAdvert=false;
					// Clearing canAddBonus makes later addBonus calls do nothing, so the extra is
					// granted at most once per init.
					canAddBonus=false;
					AVAndroidInterface.AdColony.showVideoNoDialog();
					// Rounds up; a reward of 10 gives ceil(2.5) = 3.
					int extra=Mathf.CeilToInt(Main.instance.activeMission.flightReward *.25f); //bonus 25%
					targetBonus+=extra;
					Main.instance.flightTime=targetBonus;
					
					PlayerPrefs.SetInt("flightTime",Main.instance.flightTime);
					PlayerPrefs.Save();
					
					checkRate();
					
					gainedTimeText.text+="\n25% Extra +"+extra.ToString();
					
					tryAgainButton.SetActive(true);
					nextLevelButton.SetActive(true);
					requestText.gameObject.SetActive(false);
				}
				// The countdown only runs while no advert is available, because a successful show
				// clears checkingAdvert first.
				checkAdvTimer-=Time.deltaTime;
			}
		}
	}
}
