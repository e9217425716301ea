/*
 * Copies its forward and vertical speed limits onto the active mission's aircraft once one exists,
 * then disables itself.
 */
using UnityEngine;

public class speedLimiter : MonoBehaviour {
	public float speedFowardMax=50;
	public float speedFowardMin=40;
	public float speedUpMax=20;
	public float speedUpMin=-20;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(Main.instance.activeMission!=null && Main.instance.activeMission.aircraft!=null){
		
			Main.instance.activeMission.aircraft.maxFowardSpeed=speedFowardMax;
			Main.instance.activeMission.aircraft.minFowardSpeed=speedFowardMin;
			
			Main.instance.activeMission.aircraft.maxUpSpeed=speedUpMax;
			Main.instance.activeMission.aircraft.minUpSpeed=speedUpMin;
			// Disabling here stops Update, so the limits are applied once per enable and later
			// changes to the fields do not take effect.
			enabled=false;
		}
	}
}
