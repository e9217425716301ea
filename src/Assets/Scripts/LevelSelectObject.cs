/*
 * One mission card. init shows it locked or unlocked by comparing flight time with the
 * requirement, loads campaign airports by ID when missing, and fills the text. initRandom
 * generates a mission for the card. startMission records this card's Queue and starts the mission
 * only if it is unlocked.
 */
using UnityEngine;
using System.Collections;

public class LevelSelectObject : MonoBehaviour {

	public GameObject locked;
	public GameObject unlocked;
	public GameObject completed;
	
	public MissionObject mission;
	
	public tk2dSprite bg;
	
	public tk2dTextMesh requirementText;
	public tk2dTextMesh destinationText;
	public tk2dTextMesh rewardText;
	public tk2dTextMesh numText;
	
	public int Queue;
	
	bool isRandom =false;
	
	bool isUnlocked =false;

	// Use this for initialization
	void Start () {
		
		// Random.Range with ints excludes the max, so this picks sprite 14, 15 or 16.
		bg.SetSprite(14 + Random.Range(0 , 3));

	}
	
	public void init () {
		locked.SetActive(false);
		unlocked.SetActive(false);
		if (Main.instance.flightTime >= mission.flightRequirement) {
			
			isUnlocked = true;
			unlocked.SetActive(true);
			
			if (isRandom) {
				
			} else {
				// Campaign airports are looked up by ID only when the references are empty.
				if (mission.spawnAirport == null) { // load em
					mission.spawnAirport = Main.instance.getAirportByID(mission.spawnAirportID);
				}
				if (mission.targetAirport == null) {
					mission.targetAirport = Main.instance.getAirportByID(mission.targetAirportID);
				}
				rewardText.text+= "Mission:\n"+mission.missionDesc;
			}
			
			destinationText.text = "From:\n"+mission.spawnAirport.locationName+"\nDestination:\n"+mission.targetAirport.locationName;
			
			if (!isRandom) {
				destinationText.text+= "\n\nMission:\n"+mission.missionDesc;
			}
			
			rewardText.text = "Rewards:\n"+mission.flightReward+" Flight Time";
			
		} else {
			isUnlocked = false;
			locked.SetActive(true);
			requirementText.text = "Required:\n"+mission.flightRequirement+" Flight Time";
		}
	}
	
	public void initRandom (int aircraftType) {
		mission = Main.instance.gameScreen.generateRandomMission(aircraftType);
		// Parenting ties the generated mission to this card's lifetime.
		mission.transform.parent = transform;
		isRandom = true;
		init ();
	}
	
	public void startMission () {
		
		if (isUnlocked) {
			// Recorded so LevelSelect.nextLevel continues from this card.
			Main.instance.levelSelect.levelSelected = Queue;
			Main.instance.initMission(mission);
		}
		
	}
	
	void Update () {
	
	}
}
