/*
 * Builds a paged row of mission cards under holder. Campaign mode uses Main's mission arrays;
 * random mode makes 15 random missions sorted by reward. Pages slide holder 10 units per page,
 * with Update easing it there. Mode and aircraft switches call rebuild and then init, and
 * nextLevel walks forward through the cards.
 */
using UnityEngine;
using System.Collections;

public class LevelSelect : MonoBehaviour {

	public LevelSelectObject levelObj;
	public Transform holder;
	
	
	public bool isCampaign = false;
	
	public tk2dTextMesh flightTimeTxt;
	public tk2dTextMesh gameModeTxt;
	public GameObject moreFlightObject;
	
	public int aircraftMode = Aircraft.PRIVATE_PLANE;
	public int addRequirement;

	
	/// <summary>
	/// List order is the card order that nextLevel and updateCompleted index.
	/// </summary>
	System.Collections.Generic.List<LevelSelectObject> levelSelectors = new System.Collections.Generic.List<LevelSelectObject>();
	
	public int currentPage=0;
	public int levelSelected;
	
	public GameObject prevBut;
	public GameObject nextBut;
	
	/// <summary>
	/// Highest page index, which gives five pages of three cards.
	/// </summary>
	int numPage = 4;
	
	Vector3 holderPos = Vector3.zero;

	// Use this for initialization
	void Start () {
	
		
		
	}
	
	public void rebuild () {
		currentPage=0;
		prevBut.SetActive(false);
		nextBut.SetActive(true);
		holderPos.x = -10 * currentPage;
		// Snaps holder straight to page 0 instead of easing.
		holder.transform.position = holderPos;
		
		switch (aircraftMode) {
		case Aircraft.PRIVATE_PLANE:
			gameModeTxt.text = "Private Plane";
			break;
		case Aircraft.AIRLINER:
			gameModeTxt.text = "Commercial Plane";
			break;
		case Aircraft.ANTONOV:
			gameModeTxt.text = "Cargo Plane";
			break;
		default:
			gameModeTxt.text ="Helicopter";
			break;
		}
		
		if (isCampaign) {
			gameModeTxt.text+=": Campaign";
		} else {
			gameModeTxt.text+=": Random";
		}
		moreFlightObject.SetActive(!isCampaign);
		
		buildPage ();
	}
	
	public void init () {
		gameObject.SetActive(true);
		flightTimeTxt.text = Main.instance.flightTime.ToString() +" Flight Time";
		
		for (int i=0; i < levelSelectors.Count; i++) {
			levelSelectors[i].init();
		}
	}
	
	void buildPage () {
		float pos = -4;
		
		while (levelSelectors.Count > 0) {
			Destroy(levelSelectors[0].gameObject);
			levelSelectors.RemoveAt(0);
		}
		
		if (isCampaign) {
			
			int numComplete= 0;
			MissionObject[] missions;
			switch (aircraftMode) {
			case Aircraft.AIRLINER:
				numComplete = Main.instance.airlinerCompleted;
				missions = Main.instance.jetplaneMissions;
				break;
			case Aircraft.ANTONOV:
				numComplete = Main.instance.cargoCompleted;
				missions = Main.instance.antonovMissions;
				break;
			case Aircraft.HELICOPTER:
				numComplete = Main.instance.heliCompleted;
				missions = Main.instance.heliMissions;
				break;
			default:
				numComplete = Main.instance.privateCompleted;
				missions = Main.instance.privatePlaneMissions;
				break;
			}
			
			// Requirements add up: each card needs the first requirement plus all earlier rewards.
			// For example 100 with rewards 50 and 70 gives 100, 150 and 220. This is written into
			// the shared mission objects.
			int prevRequirement = missions[0].flightRequirement;
			
			for (int i=0; i < missions.Length; i++) {
				LevelSelectObject obj = createLevelSelect(i, missions[i]);
				obj.mission.flightRequirement = prevRequirement;
						
				obj.numText.text = (1+i).ToString();
				obj.completed.SetActive(i<numComplete);
				
				prevRequirement+= obj.mission.flightReward;
				
				// Every third card adds a gap of 1 to x = pos + 3i, giving x values -3, 0, 3, then
				// 7, 10, 13. Groups sit 10 apart, matching the page step.
				if (i % 3 ==0) {
					pos++;
				}
				float p = pos+(i*3);
				obj.transform.localPosition = new Vector3(p, 0);
			}
		} else {
			
			for (int i=0; i < 15; i++) {
				LevelSelectObject obj = createLevelSelect(i, null);
				obj.completed.SetActive(false);
			}
			
			// Ascending reward; Queue and the numbers are then reassigned in that order.
			levelSelectors.Sort(levelSorter);
			
			for (int i=0; i < 15; i++) {
				LevelSelectObject obj = levelSelectors[i];
				obj.Queue = i;
				
				// Random.Range(0, 2) gives 0 or 1, so card 0 never gets the extra requirement and
				// card 1 gets it half the time. Cards 2 and above always get it, and init reruns
				// to refresh their lock state.
				if (i> Random.Range(0,2)) {
					obj.mission.flightRequirement+= addRequirement;
					obj.init();
				}
				
				obj.numText.text = (1+i).ToString();
				if (i % 3 ==0) {
					pos++;
				}
				float p = pos+(i*3);
				obj.transform.localPosition = new Vector3(p, 0);
				
			}
		}
		
	}
	
	public void updateCompleted () {
		if (isCampaign) {
			int numComplete= 0;
			
			switch (aircraftMode) {
			case Aircraft.AIRLINER:
				numComplete = Main.instance.airlinerCompleted;
				break;
			case Aircraft.ANTONOV:
				numComplete = Main.instance.cargoCompleted;
				break;
			case Aircraft.HELICOPTER:
				numComplete = Main.instance.heliCompleted;
				break;
			default:
				numComplete = Main.instance.privateCompleted;
				break;
			}
			
			// Ticks the first 15 cards whose index is below numComplete.
			for (int i=0; i < 15; i++) {
				LevelSelectObject obj = levelSelectors[i];
				obj.completed.SetActive(i<numComplete);
			}
		}
	}
	
	int levelSorter (LevelSelectObject a, LevelSelectObject b) {
		return a.mission.flightReward.CompareTo(b.mission.flightReward);
	}
	
	/// <summary>
	/// A null mission makes a random card. Each card is appended, so the list follows creation
	/// order.
	/// </summary>
	LevelSelectObject createLevelSelect (int queue, MissionObject data) {
		LevelSelectObject obj = (LevelSelectObject)Instantiate(levelObj);
		if (data == null) {
			obj.initRandom(aircraftMode);
		} else {
			obj.mission = data;
			obj.init();
		}
		obj.Queue = queue;
		obj.transform.parent = holder;
		
		levelSelectors.Add(obj);
		
		return obj;
	}
	
	void prevPage () {
		if (currentPage>0) {
			currentPage--;
			holderPos.x = -10 * currentPage;
			nextBut.SetActive(true);
			if (currentPage ==0) {
				prevBut.SetActive(false);
			}
		}
	}
	
	void nextPage () {
		// currentPage stays within 0 to numPage; the buttons hide at either end.
		if (currentPage < numPage) {
			currentPage++;
			holderPos.x = -10 * currentPage;
			prevBut.SetActive(true);
			if (currentPage == numPage) {
				nextBut.SetActive(false);
			}
		}
	}
	
	void changeMode () {
		isCampaign = !isCampaign;
		rebuild ();
		init ();
	}
	
	void changeAircraft () {
		// Cycles through 0–3; rebuild maps each value to a label.
		aircraftMode =(aircraftMode+1)%4;
		
		rebuild ();
		init ();
	}
	
	void freeFlight () {
		Main.instance.freeFlightMission(aircraftMode);
	}
	
	public void nextLevel () {
		// After the last card, campaign returns to the list and random mode starts a new random
		// mission. Otherwise the next card is re-inited against the current flight time and starts
		// only if unlocked.
		if (levelSelected >= levelSelectors.Count - 1) {
			//end of campaign we go back to list
			if (isCampaign) {
				Main.instance.initLevelSelect();
			} else {
				Main.instance.initRandomMission(aircraftMode);
			}
		} else {
			levelSelected++;
			levelSelectors[levelSelected].init();
			levelSelectors[levelSelected].startMission();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Eases holder toward holderPos by 5 * deltaTime of the remaining gap each frame.
		holder.position = Vector3.Lerp(holder.position,holderPos, 5*Time.deltaTime);
	}
}
