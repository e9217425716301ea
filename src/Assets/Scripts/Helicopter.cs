/*
 * Helicopter marked as vertical takeoff, with wheels fixed down. Spins its rotors each frame, the
 * top one faster with speed, until a ground crash stops them.
 */
using UnityEngine;

public class Helicopter : Aircraft {
	
	public Transform topRotor;
	public Transform sideRotor;
	
	bool updateRotors =true;
	

	void Start () {
		isVotl = true;
		fixedWheel =	wheelDown = true;
		aircraftType = HELICOPTER;
	}
	
	void Update () {
		if (updateRotors) {
			topRotor.Rotate(Vector3.up* (rigidbody.velocity.magnitude*10+600)*Time.deltaTime);
			sideRotor.Rotate(Vector3.right* 600*Time.deltaTime);
		}
	}
	
	public override void customCrashGround () {
		updateRotors = false;
		base.customCrashGround ();
	}
}
