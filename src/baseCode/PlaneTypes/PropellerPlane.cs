/*
 * Fixed-gear private plane. It spins the propeller by up to 60 degrees a frame with speed, scales
 * engine volume by speed relative to minFowardSpeed, and shows landing dust except on water.
 */
using UnityEngine;

public class PropellerPlane : Aircraft {
	public Transform	propeller;
	public ParticleSystem 	dustGround;

	void Start(){
		fixedWheel = wheelDown = true;
		aircraftType = PRIVATE_PLANE;
	}
	
	void Update(){
		propeller.Rotate(Vector3.back * Mathf.Min(60,rigidbody.velocity.magnitude*2.0f));
		engineSound.volume = Mathf.Clamp01(rigidbody.velocity.magnitude/minFowardSpeed)*Main.instance.soundHandler.sfxVol;
	}

	public override void customShowLandingDust ()
	{
		if(inWater){
		}else{
			// dust;
			dustGround.enableEmission = true;
		}

		base.customShowLandingDust ();
	}

	public override void customHideLandingDust ()
	{
		dustGround.enableEmission = false;
		
		base.customHideLandingDust ();
	}
}
