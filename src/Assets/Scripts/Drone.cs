/*
 * Aircraft subclass that only logs before the base initialization.
 */
using UnityEngine;

public class Drone : Aircraft {


	void Start () {
		
	}
	
	public override void customInit () {
		Debug.Log("inited drone");
		base.customInit ();
	}
	
	void Update () {
		
	}
}
