/*
 * Pickup ring. The first trigger contact plays a sound, boosts the aircraft, and adds value to the
 * mission's ring bonus and ring count, which SuccessScreen later rewards. setup scales the ring
 * and lifts it above ground found by downward raycasts. init re-arms it.
 */
using UnityEngine;

public class bonusRing : MonoBehaviour {

	bool canPick=true;
	public int value=1;
	
	// Use this for initialization
	void Start () {
	}
	
	public void OnTriggerEnter(Collider other){
		if(canPick){
			Main.instance.soundHandler.playAudio(Main.instance.soundHandler.announcement,Vector3.zero);
			Main.instance.activeMission.aircraft.addBoost(1f);
			Main.instance.activeMission.flightBonus+=value;
			Main.instance.activeMission.numRingPicked++;
			canPick=false;
		}
		// The ring is hidden on any trigger contact, even one after it has been picked.
		gameObject.SetActive(false);
	}
	
	public void setup(float scale,int _value){
		value=_value;
		transform.localScale=Vector3.one*scale;
		
		Vector3 pos1=transform.position-transform.right*scale;
		Vector3 pos2=transform.position;
		Vector3 pos3=transform.position+transform.right*scale;
		
		pos1.y=pos2.y=pos3.y=1000;
		
						
		// Three rays start from height 1000, under the ring's centre and either side, so the ring
		// clears sloped ground.
		float r1=checkRaycast(pos1,Vector3.down,1000);
		float r2=checkRaycast(pos3,Vector3.down,1000);
		float r3=checkRaycast(pos2,Vector3.down,1000);
		float r=Mathf.Max(new float[]{r1,r2,r3});	
		// A missed ray returns its start height of 1000, so if even one ray misses, the ring keeps
		// its position.
		if(r>=1000){
						
		}else{
			// The ring hovers twice its scale above the highest hit; ground at 20 with scale 5
			// puts it at 30.
			pos2.y=r+scale*2;
			transform.position=pos2;
		}

	}
	
	float checkRaycast(Vector3 start,Vector3 direction,float distance){
		RaycastHit hit;
		if(Physics.Raycast(start,direction,out hit,distance)){
			return hit.point.y;
		}
		return start.y;
	}
	
	public void init(){
		canPick=true;
		gameObject.SetActive(true);
	}
	
	void OnDrawGizmos(){
	}
	
	// Update is called once per frame
	void Update () {
	}
}
