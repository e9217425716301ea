/*
 * Cargo aircraft that spins its propellers and sets engine volume from speed, and runs a timed
 * landing gear cycle. landingGearToggle flips the target gear state and plays the "Base Stack"
 * clip backward or forward for its full length. Update commits wheelDown only when deployTimer
 * runs out, then updates the HUD text and cat chat. customInit has to run before any toggle,
 * because it sets closeState and the gear sound.
 */
using UnityEngine;
using System.Collections;

public class Antonov: Aircraft {
	
	public Transform[] propeller;
	
	
	void Start () {
		aircraftType =ANTONOV;
	}

	public GameObject animObject;
	public AudioSource landingGearSound;
	
	public ParticleSystem dustGroundA;
	public ParticleSystem dustGroundB;
	
	float closeState;
	float deployTimer;
	bool targetWheelDown;
	
	public override void customInit () {
		landingGearSound = Main.instance.soundHandler.setAudioSource(Main.instance.soundHandler.landingGear, gameObject);
		landingGearSound.playOnAwake = false;
		landingGearSound.maxDistance = 100;
		landingGearSound.rolloffMode = AudioRolloffMode.Linear;
		
		fixedWheel = false;
		// With speed 0 the clip is frozen, so its time acts as a pose: time 0 is gear down and
		// closeState, the clip length, is gear up.
		animObject.animation["Base Stack"].speed =0;
		closeState = animObject.animation.clip.length;
		if (isLanded) {
			animObject.animation["Base Stack"].time =0;
			wheelDown = true;
		} else {
			animObject.animation["Base Stack"].time =closeState;
			wheelDown = false;
		}
		targetWheelDown = wheelDown;
		animObject.animation.Play();
		if (wheelDown) {
				Main.instance.gameScreen.HUD.landingGearStateTxt.text = "ON";
		} else {
			Main.instance.gameScreen.HUD.landingGearStateTxt.text = "OFF";
		}
		Main.instance.gameScreen.HUD.landingGearStateTxt.color = Color.green;
		
		base.customInit ();
	}
	
	
	// Update is called once per frame
	void Update () {
		
		foreach (Transform t in propeller) {
			// Rotation per frame is capped at 60 degrees, which is reached at speed 30. Volume
			// reaches the full sfx volume at minFowardSpeed.
			t.Rotate(Vector3.back* Mathf.Min(60, rigidbody.velocity.magnitude*2));
			engineSound.volume = Mathf.Clamp01(rigidbody.velocity.magnitude/minFowardSpeed)*(Main.instance.soundHandler.sfxVol);
		}
		
		
		
		// wheelDown keeps its old value until the timer expires, so the gear counts as moving for
		// the whole clip.
		if (deployTimer> 0) {
			deployTimer-= Time.deltaTime;
			if (deployTimer <= 0) {
				wheelDown = targetWheelDown;
				animObject.animation["Base Stack"].speed =0;
				if (wheelDown) {
					animObject.animation["Base Stack"].time =0;
					Main.instance.gameScreen.HUD.updateCatChat("Landing gear down! Ready to land pilot!",Hud.NORMAL);
					
				} else {
					animObject.animation["Base Stack"].time =closeState;
					Main.instance.gameScreen.HUD.updateCatChat("Landing gear up!",Hud.NORMAL);
					
				}
				if (wheelDown) {
					Main.instance.gameScreen.HUD.landingGearStateTxt.text = "ON";
				} else {
					Main.instance.gameScreen.HUD.landingGearStateTxt.text = "OFF";
				}
			}
			// Set every frame while the gear moves, and to 0.1 instead while airborne with the
			// gear down.
			Main.instance.activeMission.forceWheelTimer = 0.3f;
		} else if (!isLanded && wheelDown) {
			Main.instance.activeMission.forceWheelTimer = 0.1f;
		}
		
		
	}
	
	public override void customShowLandingDust () {
		// Ground dust is skipped on water.
		if (!inWater) {
			dustGroundA.enableEmission = true;
			dustGroundB.enableEmission = true;
		}
		
		base.customShowLandingDust ();
	}
	
	public override void customHideLandingDust () {
		dustGroundA.enableEmission = false;
		dustGroundB.enableEmission = false;
		base.customHideLandingDust ();
	}
	
	public override void landingGearToggle () {
		// Ignored on the ground or when state is not NORMAL. Extending plays backward from
		// closeState to 0 and retracting plays forward from 0; each takes closeState seconds. A
		// toggle during a cycle restarts both the clip and the timer.
		if (!isLanded && state == NORMAL) {
			targetWheelDown =!targetWheelDown;
			if (targetWheelDown) {
				deployTimer = closeState;
				animObject.animation["Base Stack"].speed =-1;
				animObject.animation["Base Stack"].time = closeState;
			} else {
				deployTimer = closeState;
				animObject.animation["Base Stack"].speed =1;
				animObject.animation["Base Stack"].time =0;
			}
			landingGearSound.Play();
			animObject.animation.Play();
			base.landingGearToggle ();
		}
	}
	
}
