/*
 * Flies one aircraft each physics step by turning gamepad stick positions, or inputs the autopilot
 * computes, into forward and vertical force values that are smoothed into the rigidbody velocity.
 * Collision callbacks decide between landing, crashing on ground or water, or taking obstacle
 * damage, and they set the state field that FixedUpdate branches on. The autopilot is a numbered
 * step machine from takeoff through cruise, alignment, descent and flare. Fuel, engine failure and
 * a forward raycast raise inDanger and HUD alerts. Crash and completion states count down
 * gameOverTime before showing the fail or success screen. Subclasses hook in through the virtual
 * custom methods, and init must run before a flight, since it fills fuelTime; with zero fuel the
 * first airborne step counts as out of fuel.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Aircraft : MonoBehaviour {

/// <summary>
/// Numeric codes for aircraftType.
/// </summary>
public const int HELICOPTER = 0,PRIVATE_PLANE = 1,AIRLINER = 2,ANTONOV = 3;
public int aircraftType;
	
// 	GameObjects
// -------------------------
	public Transform model;
	/// <summary>
	/// Hidden by initDamage and shown again by init.
	/// </summary>
	public GameObject shadow;
	/// <summary>
	/// Shown by engineFailed and hidden again by init.
	/// </summary>
	public GameObject engineFail;

// Anchors
// --------------------------
		public Transform cockpitAnchor;
		public Transform landingAnchor;
		/// <summary>
		/// init places the game camera at cameraAnchor and points it at lookAnchor.
		/// </summary>
		public Transform lookAnchor, cameraAnchor;

/// <summary>
/// While true, FixedUpdate discards player input and computes its own, and toggleAutopilot stops
/// both pads from accepting input.
/// </summary>
public bool autoPilot = false;
/// <summary>
/// Current autopilot step, 0 to 8. VTOL craft start at 0 and fly to the airport anchor; others
/// start at 2, the takeoff roll.
/// </summary>
int autoPilotState = 0;
public bool attachMode;

// Movements
// --------------------------

	Vector3 speed;

// 	----Foward movement
	public float maxFowardSpeed = 30.0f, minFowardSpeed = 10.0f;
	public float accelerationFoward = 1.0f;
	public float decelerationFoward = 0.4f;
	/// <summary>
	/// Rate per second at which ground speed falls to zero when the throttle is below the takeoff
	/// limit.
	/// </summary>
	public float landingBrakeSpeed = 5.0f;
	/// <summary>
	/// Rate per second at which ground speed rises toward minFowardSpeed while the throttle is past
	/// the takeoff limit.
	/// </summary>
	public float takeOffSpeed = 8.0f;
	float inputThrottle;
	/// <summary>
	/// Forward speed before boost and smoothing; in the air it is clamped between the min and max
	/// forward speeds.
	/// </summary>
	float forceFoward;
	
// 	----Vertical movement	
	public float maxUpSpeed = 15.0f, minUpSpeed = -20.0f;
	public float accelerationUp = 0.3f;
	public float decelerationUp = 0.4f;
	
	/// <summary>
	/// Vertical force; in the air it is clamped between minUpSpeed and maxUpSpeed, and with no
	/// vertical input it keeps only 30% of its value each step.
	/// </summary>
	float forceUp;
	
// 	----Turning
	public float turnSpeedMax = 80.0f;
	
//	----rotating model
	Vector3 localRot = Vector3.zero;
	/// <summary>
	/// Degree limits for the visual pitch (X) and bank (Z) of the model, which tilts separately
	/// from the level body.
	/// </summary>
	public float localRotationXMax = 20.0f;
	public float localRotationZMax = 20.0f;
	
	public float localRotationSpeedX = 20.0f;
	public float localRotationSpeedZ = 20.0f;

	
//State
// 	------------------------
	public int state = NORMAL;
	
	/// <summary>
	/// NORMAL covers both flying and rolling on the ground; FALLING follows obstacle damage;
	/// HIT_GROUND and HIT_WATER are crashes; COMPLETE follows an arrival.
	/// </summary>
	public static int NORMAL = 0,FALLING = 1, HIT_GROUND = 2, HIT_WATER = 3, COMPLETE = 4;
	
	
//Event Handler
// 	------------------------
	public bool isLanded;
	
	/// <summary>
	/// Damage smoke created by initDamage and parented to the model.
	/// </summary>
	GameObject smoking;
	/// <summary>
	/// Seconds spent nearly stopped while FALLING; past 2.8 s the wreck explodes through hitGround.
	/// </summary>
	float collideObstacleTimer = 0;
	/// <summary>
	/// One-shot guards: the first damage or crash spawns its effects and clears the flag, and later
	/// hits only play an impact sound.
	/// </summary>
	bool canSmoke = true;
	bool canExplode = true;
	
		/// <summary>
		/// Required for any landing; the autopilot calls landingGearToggle when this does not match
		/// the gear it wants.
		/// </summary>
		public bool wheelDown = true;
		/// <summary>
		/// Seconds of manual flight. Fuel drains only while airborne, and at one fifth of the rate
		/// under autopilot, so 600 lasts 3000 s there.
		/// </summary>
		public float fuelTimeMax = 600;
		float fuelTime;
		public Transform wheelPos;
		
		/// <summary>
		/// A fixed gear cannot be raised, so the HUD gear button is hidden. Retractable gear left
		/// down cuts acceleration to 80% and halves the air speed range.
		/// </summary>
		public bool fixedWheel = true;
		
		/// <summary>
		/// VTOL craft swap stick roles, start the autopilot at step 0 and play no touchdown sound.
		/// </summary>
		public bool isVotl;
		
// mission nav
		public AirportData leavingAirport, arrivingAirport;
		
		bool isEngineFail;
		
		/// <summary>
		/// In missions, set when touching down on the target airport or when the engine has failed.
		/// Once the aircraft is on the ground and slowed to a forward speed of 1 or less, it ends
		/// the flight as COMPLETE.
		/// </summary>
		public bool arrived;
		
		public bool inWater;
		
		/// <summary>
		/// Phase of the bobbing motion after ditching in water.
		/// </summary>
		float waterSin;
		
		/// <summary>
		/// Position recorded at completion; the water bob oscillates around it.
		/// </summary>
		Vector3 landingPos;
		
		public float airportDetectionRange;
		
		public AudioSource engineSound;
		
		/// <summary>
		/// Set to 1 by fuel loss, engine failure, a crash alert ray hit or falling; init is what
		/// resets it here. While it is above 0 the autopilot only pulls up.
		/// </summary>
		public float inDanger;
		
		/// <summary>
		/// Phase of the small bank wobble added while airborne.
		/// </summary>
		float sin;
	
		/// <summary>
		/// Fixed world rotation reapplied to the smoke on each HIT_GROUND step, so the smoke does
		/// not turn with the wreck.
		/// </summary>
		private static Quaternion smokeAngle = Quaternion.Euler(new Vector3(-90.0f,0.0f,0.0f));
		private 	void Start (){
	}
	
/// <summary>
/// Resets per-flight values: on the ground, not arrived, full fuel, no danger, camera at its
/// anchors. state and the one-shot flags are left as they are.
/// </summary>
public void init(){
	isLanded = true;
	arrived = false;
	
	customHideLandingDust();
	
	inDanger = 0;
	
	Main.instance.gameScreen.HUD.altitudeTxt.color = Color.white;
	customInit();
	shadow.SetActive(true);
	
	Main.instance.gameCam.transform.position = cameraAnchor.position;
	Main.instance.gameCam.transform.LookAt(lookAnchor.position);
	engineFail.SetActive(false);
	
	fuelTime = fuelTimeMax;
	
	// The landing gear control is only offered for retractable gear.
	if (fixedWheel){
		Main.instance.gameScreen.HUD.landingGearObject.SetActive(false);
	} else {
		Main.instance.gameScreen.HUD.landingGearObject.SetActive(true);
	}
	
	// Free flight forces the autopilot off. In missions only the label is reset to OFF, and the
	// autoPilot field keeps its value.
	if (Main.instance.activeMission.freeFlight){
		autoPilot = false;
	} else {
		Main.instance.gameScreen.HUD.autoPilotTxt.text = "OFF";
	}
}


public float ringSize = 13;
	/// <summary>
	/// Editor-only lines along the autopilot route: wheels to pos, then align, drop and land,
	/// matching steps 4 to 7.
	/// </summary>
	void OnDrawGizmos(){
		if (autoPilot){
			Gizmos.color = Color.red;
			Gizmos.DrawLine(wheelPos.position, Main.instance.activeMission.targetAirport.pos);
			Gizmos.DrawLine(Main.instance.activeMission.targetAirport.pos, Main.instance.activeMission.targetAirport.align);
			Gizmos.DrawLine(Main.instance.activeMission.targetAirport.align, Main.instance.activeMission.targetAirport.drop);
			Gizmos.DrawLine(Main.instance.activeMission.targetAirport.drop, Main.instance.activeMission.targetAirport.land);
		}
	}

	/// <summary>
	/// Setting arrived here makes any later touchdown count as the end of the flight. Engine
	/// failure also lets ground or water wheel contact count as a landing in OnCollisionEnter.
	/// </summary>
	public void engineFailed(){
		
		arrived = true;
		
		Main.instance.soundHandler.playMusic(Main.instance.soundHandler.gameDangerMusic);
		Main.instance.soundHandler.playAudio(Main.instance.soundHandler.engineExplode, transform.position);
		Main.instance.gameScreen.HUD.updateWarning("ENGINE FAIL");
		Main.instance.gameScreen.HUD.updateCatChat("Pilot! Engine failure! Emergency landing",Hud.NORMAL);
		
		isEngineFail = true;
		engineFail.SetActive(true);
		customEngineFail();
		
	}
	

	private float gameOverTime = 3.0f;
	bool canGameOver = true;
	
	
	
	/// <summary>
	/// Empty here; the autopilot calls it to raise the gear after climbing out and to lower it
	/// before landing.
	/// </summary>
	public virtual void landingGearToggle(){
	}
	
	
	public virtual void customInit(){
		Debug.Log("custom init aircraft");
	}
	
	public virtual void customEngineFail(){
	}
	public virtual void customHideLandingDust(){
		
	}
	public virtual void customShowLandingDust(){
		
	}
	public virtual void customCrashGround(){
		Main.instance.gameScreen.HUD.updateCatChat("Pilot! Everyone is ok, don't do it again!",Hud.SCARED);
		Debug.Log("custom crash ground aircraft");
	}
	public virtual void customFalling(){
		Main.instance.gameScreen.HUD.updateCatChat("Pilot! We crashed! No! I have 12 kittens!!",Hud.SCARED);
		Debug.Log("custom falling aircraft");
	}
	public virtual void customFuelEmpty(){
		Main.instance.soundHandler.playMusic(Main.instance.soundHandler.gameDangerMusic);
		Main.instance.gameScreen.HUD.updateCatChat("Pilot! Out of fuel!!",Hud.SCARED);
		Debug.Log("custom empty fuel aircraft");
	}
	
	/// <summary>
	/// Turning the autopilot on always restarts its route: factsTimer = 30 holds back the first
	/// aviation fact for 30 s, and the step is chosen by craft type.
	/// </summary>
	public void toggleAutopilot(){
		autoPilot = !autoPilot;
		if (autoPilot){
				factsTimer = 30;
			Main.instance.gameScreen.HUD.autoPilotTxt.text = "ON";
			if (isVotl){
					
			autoPilotState = 0;
			} else {
			autoPilotState = 2;
			}
				
				Main.instance.gameScreen.HUD.updateCatChat("I'll take the control *meow",Hud.NORMAL);
		} else {
			Main.instance.gameScreen.HUD.autoPilotTxt.text = "OFF";
			Main.instance.gameScreen.HUD.updateCatChat("I'm trusting you with my 9 lives *meow",Hud.NORMAL);
		}
		
		// Both pads ignore the player while the autopilot flies.
		Main.instance.gamePad.rightPad.acceptInput = Main.instance.gamePad.leftPad.acceptInput = !autoPilot;
	}
	
/// <summary>
/// Sorts the collision by the other object's tag. Only the first contact point is checked for a
/// wheel collider.
/// </summary>
void OnCollisionEnter(Collision collision){
		
		// On ground, only an engine-failure touchdown with the gear down and a wheel touching
		// counts as landing; every other ground contact is a crash.
		if (collision.gameObject.CompareTag("Ground")){
			// attempt to land
			if (isEngineFail && wheelDown){
				if (collision.contacts[0].thisCollider.CompareTag("Wheel") || collision.contacts[0].otherCollider.CompareTag("Wheel")){
					Main.instance.gameScreen.HUD.updateCatChat("Eeek!",Hud.SCARED);
					Main.instance.activeMission.forceShake = 0.3f;
					if (!isLanded && !isVotl){
						Main.instance.soundHandler.playAudio(Main.instance.soundHandler.touchDown, transform.position);
					}
					isLanded = true;
				} else {
					hitGround();
				}
			} else {
				hitGround();
			}
		} else if (collision.gameObject.CompareTag("Water")){
			// attempt to land
			if (isEngineFail){
				if (collision.contacts[0].thisCollider.CompareTag("Wheel") || collision.contacts[0].otherCollider.CompareTag("Wheel")){
					Main.instance.gameScreen.HUD.updateCatChat("Eeek! I hate getting my paws wet!",Hud.SCARED);
					Main.instance.activeMission.forceShake = 0.3f;
					this.rigidbody.drag = this.rigidbody.angularDrag = 2.0f;
					if (!isLanded){
						Main.instance.soundHandler.playAudio(Main.instance.soundHandler.waterImpact, transform.position);
					}
					inWater = true;
					isLanded = true;
				} else {
					hitWater();
				}
			} else {
				hitWater();
			}
		} else if (collision.gameObject.CompareTag("Obstacle")){
			// An obstacle only damages once: after canSmoke clears, further obstacle hits do
			// nothing.
			if (canSmoke){
					state = FALLING;
					initDamage();
			}
		} else if (collision.gameObject.CompareTag("Landing")){
			// Runway contact is handled only in NORMAL; without the gear down it is a crash.
			if (state == NORMAL){
				if (wheelDown){
					if (collision.contacts.Length > 0){
						// The airport component is looked up on the other collider first, then on
						// this one; with no contacts the previous arrivingAirport remains.
						arrivingAirport = collision.contacts[0].otherCollider.gameObject.GetComponent<AirportData>();
						if (arrivingAirport == null){
							arrivingAirport = collision.contacts[0].thisCollider.gameObject.GetComponent<AirportData>();
						}
					}
					if (arrivingAirport == null){
						hitGround();
						
					} else {
					
						// Free flight never sets arrived from a runway contact.
						if (Main.instance.activeMission.freeFlight){
						
						} else {
							if (Main.instance.activeMission.targetAirport.Equals(arrivingAirport)){
								arrived = true;
							} else {
								// Landing at a different airport only completes the mission after
								// an engine failure.
								arrived = isEngineFail;
							}
						}
						
						
						if (!isLanded){
							if (!isVotl){
								Main.instance.soundHandler.playAudio(Main.instance.soundHandler.touchDown, transform.position);
							}
							Main.instance.activeMission.forceShake = 0.3f;
						}
					}
					isLanded = true;
				} else {
					hitGround();
				}
			}
		}
	}
	
	/// <summary>
	/// Rolling off a runway while in NORMAL makes the aircraft airborne again and records the
	/// airport it left.
	/// </summary>
	void OnCollisionExit (Collision collision){
		if (state == NORMAL){
			if (collision.gameObject.CompareTag("Landing")){
				if (collision.contacts.Length > 0){
						leavingAirport = collision.contacts[0].otherCollider.gameObject.GetComponent<AirportData>();
				}
				customHideLandingDust();
				isLanded = false;
			}
		}
	}
	
	
	/// <summary>
	/// The first call explodes the aircraft, hides the HUD and sets HIT_GROUND, which ends player
	/// control in FixedUpdate. Any later call only plays a random impact sound.
	/// </summary>
	void hitGround(){
			if (canExplode){
				state = HIT_GROUND;
				Main.instance.soundHandler.playAudio(Main.instance.soundHandler.aircraftExplode, transform.position);
				GameObject	explode = (GameObject) Instantiate(Main.instance.explodePrefab);
				explode.transform.parent = model;
				explode.transform.localPosition = Vector3.zero;
				Main.instance.gameScreen.HUD.gameObject.SetActive(false);
				
				
				initDamage();
				customCrashGround();
				canExplode = false;
			} else {
				Main.instance.soundHandler.playAudio(Main.instance.soundHandler.impacts[Random.Range(0,Main.instance.soundHandler.impacts.Length)], transform.position);
			}
	}
	/// <summary>
	/// Kinematic mode hands movement to the HIT_WATER step, which sinks the body by position. Later
	/// calls do nothing.
	/// </summary>
	void hitWater(){
		if (canExplode){
			state = HIT_WATER;
			inWater = true;
			
			Main.instance.gameScreen.HUD.gameObject.SetActive(false);
			
			rigidbody.isKinematic = true;
			Main.instance.soundHandler.playAudio(Main.instance.soundHandler.waterImpact, transform.position);
			initDamage();
			customCrashGround();
			canExplode = false;
		}
	}
	
	

		
	/// <summary>
	/// Releases every rigidbody constraint and zeroes drag. The FALLING step no longer writes
	/// velocity, so the physics engine moves the wreck.
	/// </summary>
	void initDamage(){
			if (canSmoke){
				shadow.SetActive(false);
				Main.instance.soundHandler.playAudio(Main.instance.soundHandler.engineExplode, transform.position);
				
				rigidbody.constraints = RigidbodyConstraints.None;
				rigidbody.drag = rigidbody.angularDrag = 0.0f;
				smoking = (GameObject)Instantiate(Main.instance.damagedPrefab);
				smoking.transform.parent = model;
				smoking.transform.localPosition = Vector3.zero;
				
				
					Main.instance.soundHandler.playMusic(Main.instance.soundHandler.gameDangerMusic);
				customFalling();
				canSmoke = false;
			} else {
				Main.instance.soundHandler.playAudio(Main.instance.soundHandler.impacts[Random.Range(0,Main.instance.soundHandler.impacts.Length)], transform.position);
			}

	}
	

	
	public float shakeMagnitude = 0.21f;
	
	/// <summary>
	/// Shows the fail screen once gameOverTime (3 s) has run out; canGameOver keeps it from
	/// repeating.
	/// </summary>
	void gameOverLoseCount(){

		if (canGameOver){
				if (gameOverTime <= 0){
						Main.instance.gameScreen.setupFailScreen();
						canGameOver = false;
				} else {
						gameOverTime -= Time.deltaTime;
				}
		}
		
	}
	
float boostDuration;
float factsTimer;
	/// <summary>
	/// Ignored unless NORMAL. A new boost replaces the remaining duration rather than adding to it,
	/// and the effect destroys itself after its own duration.
	/// </summary>
	public void addBoost (float _boostDuration){
		if (state == NORMAL){
		ParticleSystem effect = (ParticleSystem)Instantiate(Main.instance.boostEffect, transform.position , transform.rotation);
		effect.transform.parent = transform;
		Destroy(effect.gameObject, effect.duration);
		boostDuration = _boostDuration;
		}
	}
	
	/// <summary>
	/// Casts from the wheels straight down against layer 0 only and returns the body's height above
	/// the hit point. With no hit it returns 0, which the autopilot treats as near the ground and
	/// answers by climbing.
	/// </summary>
	float distanceFromGround(){
		RaycastHit hit;
		if (Physics.Raycast(wheelPos.position, Vector3.down, out hit, float.MaxValue, 1 << 0)){
				return (transform.position - hit.point).y;
		}
		
		return 0;
	}
	
	void FixedUpdate (){
		if (state == NORMAL){
		
			float inputHor = Main.instance.gamePad.leftPad.GetPosition().x;
			float inputVer = Main.instance.gamePad.leftPad.GetPosition().y;
			inputThrottle = Main.instance.gamePad.rightPad.GetPosition().y;
			
			
			// For VTOL the right stick's vertical becomes climb, and the left stick's vertical
			// becomes throttle with its sign flipped: left stick fully up gives throttle -1.
			if (isVotl){
				float throttle = -inputVer;
				inputVer = inputThrottle;
				inputThrottle = throttle;
			}
			
			if (autoPilot){
				
				inputHor = 0;
				inputVer = 0;
				inputThrottle = 0;
				
				// Danger overrides the route: climb at full input and cut the throttle, except a
				// VTOL with a failed engine keeps throttle 0.
				if (inDanger > 0){
						
					if (isEngineFail){
				
						if (isVotl){
						} else {
							inputThrottle = -1;
						}
					} else {
					
					inputThrottle = -1;
					
					}
					
					if (isVotl){
						inputVer = 1;
					} else {
						inputVer = 1;
					}
				
				} else {
					// Once arrived, the autopilot just descends.
					if (arrived){
						
						if (isVotl){
							inputVer = -1;
						} else {
							inputVer = -1;
						}
						
						
						
					} else {
						// Heading in degrees measured from +Z. Each step steers by DeltaAngle to
						// the bearing divided by a gain: with /50, 25 degrees off gives input 0.5,
						// and 50 or more gives full input.
						float direction = Mathf.Atan2(transform.forward.x,transform.forward.z) * Mathf.Rad2Deg;
						float airportHeight = wheelPos.position.y;
						float heightFromGround = distanceFromGround();
						switch (autoPilotState){
							
							
						
							// Step 0 (VTOL): flies level toward the airport anchor. Throttle
							// scales with distance only above 40 units and within 10 degrees of
							// the bearing. Below 60 units, or below the landing point's height,
							// the craft mostly climbs instead.
							case 0:
						Vector3 targetPosition  = Main.instance.activeMission.targetAirport.anchor.position - wheelPos.position ;
						targetPosition.y = 0;
							float distanceToTarget = targetPosition.magnitude;
							
						float bearingToTarget = Mathf.Atan2(targetPosition.x , targetPosition.z) * Mathf.Rad2Deg;
						
						inputHor = Mathf.Clamp(Mathf.DeltaAngle(direction, bearingToTarget) / 50, -1, 1);
						
						if (heightFromGround > 40){
									if (Mathf.Abs(inputHor) < 0.2f){
											inputThrottle = Mathf.Clamp01(distanceToTarget / 50);
									}
						}
						
							if (heightFromGround < 60 || airportHeight < Main.instance.activeMission.targetAirport.land.y){
								inputThrottle *= 0.1f;
								inputVer = 1;
							}
							
							
							// A waypoint counts as reached when it is closer than the current
							// speed magnitude, about one second of travel.
							if (distanceToTarget < speed.magnitude){
								autoPilotState ++;
							}
							
							break;
							// Step 1 (VTOL): climb input is the height gap over 100, so 50 above
							// gives 0.5. Within 120 units it is halved, unless the craft is
							// sinking past half of minUpSpeed (-10 by default), which forces a
							// full climb. This step has no transition out.
							case 1:
							targetPosition  = Main.instance.activeMission.targetAirport.anchor.position - wheelPos.position ;
							float heightDifference = targetPosition.y;
							
							inputVer = Mathf.Clamp(heightDifference/100 , -1, 1);
							if (Mathf.Abs(heightDifference) < 120){
									
								if (forceUp <= minUpSpeed/2){
										inputVer = 1;
								} else {
										inputVer *= 0.5f;
								}
							}
							
						bearingToTarget = Mathf.Atan2(targetPosition.x , targetPosition.z) * Mathf.Rad2Deg;
							targetPosition.y = 0;
							 distanceToTarget = targetPosition.magnitude;
						inputHor = Mathf.Clamp(Mathf.DeltaAngle(direction, bearingToTarget) / 50, -1, 1);
						
						if (Mathf.Abs(inputHor) < 0.1f){
							if (distanceToTarget > 10){
									inputThrottle = Mathf.Clamp01(distanceToTarget / 20);
							} else {
								
							}
						} else {
							inputHor = 0;
						}
							break;
							
							// Step 2: full throttle and climb while still on the ground, then on
							// to step 3 once airborne.
							case 2:
							if (isLanded){
								inputThrottle = 1;
								inputVer = 1;
							} else {
								autoPilotState ++;
							}
							break;
							
							// Step 3: keeps climbing until more than 70 units above ground, then
							// raises the gear.
							case 3:
							if (heightFromGround > 70){
								Debug.Log("take off done");
								// close landing gear
								if (wheelDown){
									landingGearToggle();
								}
								autoPilotState ++;
							} else {
								inputThrottle = 1;
								inputVer = 1;
							}
							break;
							
							// Step 4: cruise to the airport's pos point. Within 2500 units it
							// climbs with the throttle cut while below pos or under 100 units up.
							// Farther out it climbs while under 150 units up or with the wheels
							// below a height of 630.
							case 4:
							targetPosition  = Main.instance.activeMission.targetAirport.pos - wheelPos.position ;
							targetPosition.y = 0;
								distanceToTarget = targetPosition.magnitude;
							if (distanceToTarget < 2500){
								if (airportHeight < Main.instance.activeMission.targetAirport.pos.y || heightFromGround < 100){
									inputThrottle = -1;
									inputVer = 1;
								} else {
									inputThrottle = 1;
								}
							} else {
								if (heightFromGround < 150 || airportHeight < 630){
											inputVer = 1;
											inputThrottle = -1;
								} else {
								inputThrottle = 1;
								}
							}
							
							
							bearingToTarget = Mathf.Atan2(targetPosition.x , targetPosition.z) * Mathf.Rad2Deg;
							inputHor = Mathf.Clamp(Mathf.DeltaAngle(direction, bearingToTarget) / 30, -1, 1);
										 
											 
											 
							// Once safely high and within 6 degrees of the bearing, throttle eases
							// with distance: 40 units away gives 0.4.
							if (heightFromGround > 50 && Mathf.Abs(inputHor) < 0.2f){
											inputThrottle = Mathf.Clamp01(distanceToTarget / 100);
							}
							
							if (distanceToTarget < speed.magnitude){
								Debug.Log("align airport");
								autoPilotState ++;
							}
							break;
							
							// Step 5: holds within 8 units of the align point's height and climbs
							// if under 10 units above ground. The throttle is -0.45 while within 3
							// degrees of the bearing and -1 otherwise, to slow down for the
							// approach.
							case 5:
							Vector3 alignWaypoint = Main.instance.activeMission.targetAirport.align - wheelPos.position;
							
							
							float heightLimit = alignWaypoint.y;
							alignWaypoint.y = 0;
							float dis = alignWaypoint.magnitude;
							
							if (heightFromGround < 10){
								inputVer = 1;
							} else if (heightLimit > 8){
									inputVer = 1;
								} else if (heightLimit < -8){
								inputVer = -1;
								}
							
							
						 bearingToTarget = Mathf.Atan2(alignWaypoint.x , alignWaypoint.z) * Mathf.Rad2Deg;
											
											inputHor = Mathf.Clamp(Mathf.DeltaAngle(direction, bearingToTarget) / 30, -1, 1);
											if (Mathf.Abs(inputHor) < 0.1f){
											
																inputThrottle = -0.45f;
											}  else {
												inputThrottle = -1;
											}
							
							if (dis < speed.magnitude){
								Debug.Log("align done");
								autoPilotState ++;
							}
							break;
							
							
							// Step 6: descends toward a band 3 to 9 units below the drop point,
							// never under 50 units above ground. On reaching it, the gear is
							// lowered and factsTimer -1 makes a fact show at once.
							case 6:
							
							Vector3 dropWaypoint = Main.instance.activeMission.targetAirport.drop - wheelPos.position;
							float dropheight = dropWaypoint.y;
							dropWaypoint.y = 0;
							
							 dis = dropWaypoint.magnitude;
							if (heightFromGround < 50){
								inputVer = 1;
							} else if (dropheight > -3){
									inputVer = 1;
								} else if (dropheight < -9){
								inputVer = -1;
								}
								
								
								
								inputThrottle = -1;
									
											
						 bearingToTarget = Mathf.Atan2(dropWaypoint.x , dropWaypoint.z) * Mathf.Rad2Deg;
							
											
											inputHor = Mathf.Clamp(Mathf.DeltaAngle(direction, bearingToTarget) / 10, -1, 1);
											if (dis < speed.magnitude){
								Debug.Log("landing drop done");
								factsTimer = -1;
								if (!wheelDown){
									landingGearToggle();
								}
								autoPilotState ++;
							}
							break;
							
							// Step 7: sinks at 0.7 while more than 10 units above the land point
							// and climbs gently within 2 units of it. Under 3 units above ground
							// it climbs at 0.5 to soften contact.
							case 7:
							Vector3 landWaypoint = Main.instance.activeMission.targetAirport.land - wheelPos.position;
							float landHeight = landWaypoint.y;
							landWaypoint.y = 0;
							float landdis = landWaypoint.magnitude;
							
							if (heightFromGround < 3){
								inputVer = 0.5f;
							} else if (landHeight < -10){
								inputVer = -0.7f;
								} else if(landHeight > -2){
								inputVer = 0.4f;
							}
							
							
							inputThrottle = -1;
									
											
						 bearingToTarget = Mathf.Atan2(landWaypoint.x , landWaypoint.z) * Mathf.Rad2Deg;
						
											
											inputHor = Mathf.Clamp(Mathf.DeltaAngle(direction, bearingToTarget) / 10, -1, 1);
											
											
											if (landdis < speed.magnitude){
								Debug.Log("landing align done");
								autoPilotState ++;
							}
							break;
							
							// Step 8, the flare: with default minUpSpeed the threshold is -16. It
							// climbs slightly when sinking that fast, otherwise it pushes down,
							// harder while still rising. The runway collision ends it.
							case 8:
							
								if (forceUp <= minUpSpeed * 0.8f){
										inputVer = 0.1f;
								} else {
									if (forceUp > 0){
										inputVer = -0.5f;
									} else {
										inputVer = -0.1f;
									}
								}
								inputThrottle = -1;
							break;
						}
						
					
						
					}
						// A random aviation fact every 30 s of autopilot time outside the danger
						// branch.
						if (factsTimer <= 0){
							Main.instance.gameScreen.HUD.updateCatChat(Main.instance.aviationFacts[Random.Range(0,Main.instance.aviationFacts.Length)],Hud.NORMAL);
							
							factsTimer = 30;
						} else
						{
							factsTimer -= Time.deltaTime;
						}
					
					// Writes the computed values to both pads, with the vertical one negated. This
					// is skipped in the danger branch, whose values are still used locally below.
					Main.instance.gamePad.leftPad.forceInput(inputHor,-inputVer);
					Main.instance.gamePad.rightPad.forceInput(0,inputThrottle);
				}
			}
		
		
		
			// With the tank empty and the engine intact, an airborne craft gets a forced sink of
			// 1.1 on the vertical input.
			if (fuelTime <= 0){
				if (isEngineFail){
				} else {
						if (!isLanded){
							inDanger = 1;
							Main.instance.activeMission.forceShake = 1;
							inputVer -= 1.1f;
						}
				}
			} else {
				
				if (!isLanded){
					
					if (autoPilot){
							fuelTime -= Time.deltaTime/5;
					} else {
					fuelTime -= Time.deltaTime;
					}
					
					// The warning and customFuelEmpty fire once, in the step that crosses zero;
					// later steps take the empty-tank branch.
					if (fuelTime <= 0){
						inDanger = 1;
						Main.instance.gameScreen.HUD.updateWarning("FUEL EMPTY");
						customFuelEmpty();
					}
				}
				
			}
			
		
			
			
			// An airborne failed engine forces a sink of 0.9 to 1.2 and a random turn jitter of up
			// to 0.1 each step.
			if (isEngineFail && !isLanded){
				inDanger = 1;
				inputVer -= 0.9f + Random.value * 0.3f;
				inputHor -= Random.Range(-0.1f,0.1f);
				
				Main.instance.activeMission.forceShake = 1;
			}
			
			
		
		
		
		//update model rot
			bool isOnGround = false;
			// On the ground the model levels its pitch at 5 degrees per second and banks only 1%
			// as much. In water, throttle is killed and steering cut to 10%.
			if (isLanded){
				
					isOnGround = true;
				
					if (isVotl){
						localRot.x *= 0.4f;
					}
				if (inWater){
					inputThrottle = 0;
					inputHor *= 0.1f;
				}
				
				localRot.x = Mathf.MoveTowards(localRot.x, 0, Time.deltaTime * 5);
				localRot.z = Mathf.MoveTowards(localRot.z, inputHor * -localRotationZMax * 0.01f, Time.deltaTime * localRotationSpeedZ);

			} else {
				// With retractable gear down, tilt is limited to 20% of the range and moves
				// slower. Mathf.Sin(sin) adds a wobble of up to one degree of bank, and sin
				// advances 2 radians per second while airborne.
				if (wheelDown && !fixedWheel){
					localRot.x = Mathf.MoveTowards(localRot.x, inputVer * -localRotationXMax * 0.2f, Time.deltaTime * localRotationSpeedX * 0.5f);
					localRot.z = Mathf.MoveTowards(localRot.z, inputHor * -localRotationZMax * 0.2f + Mathf.Sin(sin), Time.deltaTime * localRotationSpeedZ * 0.4f);
				} else {
					if (isVotl){
						localRot.x = Mathf.MoveTowards(localRot.x, inputThrottle * localRotationXMax, Time.deltaTime * localRotationSpeedX);
					} else {
						localRot.x = Mathf.MoveTowards(localRot.x, inputVer * -localRotationXMax, Time.deltaTime * localRotationSpeedX);
					}
					localRot.z = Mathf.MoveTowards(localRot.z, inputHor * -localRotationZMax + Mathf.Sin(sin), Time.deltaTime * localRotationSpeedZ);
				}
				
				sin += Time.deltaTime * 2.0f;
			}
			
			
			
			
			
			
			 Vector3 newEuler = Vector3.zero;
			 // Fraction of top speed, 0 to 1. It scales turn rate and vertical force: at 7.5 of 30
			 // it is 0.25, so turning runs at half rate; from half top speed up, turning is full.
			 float speedFactor = Mathf.Clamp01(Mathf.Abs(forceFoward / maxFowardSpeed));
			 
			 
			 // A landed VTOL gets full vertical authority only with climb input and loses 70% of
			 // forward speed each step. Airborne, it keeps at least half authority.
			 if (isVotl){
				 if (isLanded){
					 if (inputVer > 0){
						 speedFactor = 1;
					 } else {
						 speedFactor = 0;
					 }
					 forceFoward *= 0.3f;
				 } else {
					 speedFactor = Mathf.Max(0.5f, speedFactor);
				 }
			 }
			 
			newEuler.y += inputHor * turnSpeedMax * Time.deltaTime * Mathf.Min(1,2 * speedFactor);

			
			// Only yaw is kept on the body; pitch and roll are stripped, so all visual tilt lives
			// on the model.
			transform.Rotate(newEuler);
			newEuler = transform.rotation.eulerAngles;
			newEuler.x =  newEuler.z = 0;
			transform.rotation = Quaternion.Euler(newEuler);
		
			
			
			model.localRotation = Quaternion.Euler(localRot);
			
			
			
			
			
			// Throttle changes forward speed only in the air. The ground speed is handled below,
			// and changes are per step, not scaled by time.
			if (inputThrottle > 0){
				
			if (isLanded){
				
			} else {
				if (wheelDown && !fixedWheel){
					forceFoward += inputThrottle * accelerationFoward * 0.8f;
				} else {
					forceFoward += inputThrottle * accelerationFoward;
				}
			}
			
				
			} else if (inputThrottle < 0){
			if (isLanded){
				
			} else {
				if (wheelDown && !fixedWheel){
						forceFoward += inputThrottle * decelerationFoward * 0.8f;
				} else {
					forceFoward += inputThrottle * decelerationFoward;
				}
			}
			}
			
			if (inputVer > 0){
				
				forceUp += inputVer * accelerationUp;
			} else if (inputVer < 0){
				forceUp += inputVer * decelerationUp;
			} else {
				forceUp = forceUp * 0.3f;
			}
			
			
			
			// On the ground, throttle past the limit (0.85, or 0.05 for VTOL) rolls up toward
			// minFowardSpeed; less throttle brakes to a stop.
			if (isOnGround){
				float throttleLimit = 0.85f;
				if (isVotl){
					throttleLimit = 0.05f;
				}
				if (inputThrottle > throttleLimit ){
					
					forceFoward = Mathf.MoveTowards(forceFoward, minFowardSpeed, Time.deltaTime * takeOffSpeed);
				} else {
					
					forceFoward = Mathf.MoveTowards(forceFoward, 0, Time.deltaTime * landingBrakeSpeed);
				}
				
				// Above a forward speed of 1 the ground roll shows dust and shakes; once slowed to
				// 1 or less with arrived set, the flight completes.
				if (forceFoward > 1){
						customShowLandingDust();
						Main.instance.activeMission.forceShake = 1;
						
				} else {
						customHideLandingDust();
						
// 						update arrived
						if (arrived){
							if (isEngineFail){
								Main.instance.gameScreen.HUD.updateCatChat("Hard landing, but you did it! Awesome!",Hud.NORMAL);
							} else {
								// Heavy drag pins a normally landed aircraft in place. An
								// engine-failure landing skips this and never reads
								// arrivingAirport.
								rigidbody.drag = rigidbody.angularDrag = 100.0f;
								Main.instance.gameScreen.HUD.updateCatChat("Pilot, arrived at "+ arrivingAirport.locationName + ", Good flying!",Hud.ANNOUNCE);
							}
							
							if (!inWater && !isVotl){
								Main.instance.soundHandler.playAudio(Main.instance.soundHandler.touchDown, transform.position);
							}
							Debug.Log("Arrived at time :" + (fuelTimeMax - fuelTime));
							
							Main.instance.gameScreen.HUD.gameObject.SetActive(false);
							state = COMPLETE;
							landingPos = transform.position;
						}
						
				}
			} else {
				if (wheelDown && !fixedWheel){
					// Retractable gear left down halves the air speed range, 5 to 15 with default
					// values.
					forceFoward = Mathf.Clamp(forceFoward, minFowardSpeed * 0.5f, maxFowardSpeed * 0.5f);
				} else {
					forceFoward = Mathf.Clamp(forceFoward, minFowardSpeed, maxFowardSpeed);
				}
				forceUp = Mathf.Clamp(forceUp, minUpSpeed, maxUpSpeed);
			}
			
			// On the ground, vertical force is allowed only at takeoff speed and scaled by
			// speedFactor. With forceFoward 10 of 30 the range becomes -6.67 to 5; slower than
			// that it is zero.
			if (isLanded){
				if (forceFoward >= minFowardSpeed){
					forceUp = Mathf.Clamp(forceUp, minUpSpeed * speedFactor, maxUpSpeed * speedFactor);
				} else {
					forceUp = 0;
				}
			}
			
			
			// A boost multiplies forward speed by 2.25 and shakes the camera until its duration
			// runs out.
			float boostMultiplier = 1;
			if (boostDuration > 0){
						boostDuration -= Time.deltaTime;
						Main.instance.activeMission.forceShake = shakeMagnitude;
						boostMultiplier = 2.25f;
			}
			
			Vector3 velocity = transform.forward * forceFoward * boostMultiplier + transform.up * forceUp * speedFactor;

			if (isVotl){
				forceFoward *= 0.90f;
			}
			
			if (isLanded){
				// Halving the vertical speed and subtracting 0.5 keeps a landed craft pressed onto
				// the surface.
				velocity.y = velocity.y * 0.5f - 0.5f;
			}
	
			
			// Lerping by Time.deltaTime closes only part of the gap each step, 2% at a 0.02 s
			// step, which gives the aircraft its inertia.
			speed = Vector3.Lerp(speed, velocity, Time.deltaTime);
			rigidbody.velocity = speed;
			
			if (speed.y >= 1){
				Main.instance.gameScreen.HUD.altitudeTxt.color = Color.green;
			} else if (speed.y <= -1){
				Main.instance.gameScreen.HUD.altitudeTxt.color = Color.red;
			} else {
				Main.instance.gameScreen.HUD.altitudeTxt.color = Color.white;
			}
			
			
			// Rounded up, so 299 of 600 seconds shows 50 %.
			int fuelPercentage = (int) Mathf.Max(0, Mathf.Ceil(100 * fuelTime / fuelTimeMax));
				Main.instance.gameScreen.HUD.fuelTxt.text = fuelPercentage.ToString() + " %";
			
			
			
			
			
			// The crash ray ignores downward motion while landed or with the gear down, so normal
			// descents do not alert. Its length is 1.5 seconds of travel, 25% longer under
			// autopilot, and it tests layer 0 only.
			Vector3 dir = speed;
			 
			if (dir.y < 0){
				if (isLanded || wheelDown){
					dir.y = 0;
				}
			}
			
			// raycast emergency
			float distance = dir.magnitude * 1.5f;
			if (autoPilot){
				distance *= 1.25f;
			}
			
			RaycastHit hit;
			if (Physics.Raycast(transform.position, dir, out hit, distance, 1 << 0)){
						inDanger = 1;
						Main.instance.gameScreen.HUD.isCrashAlert = true;
			} else {
						Main.instance.gameScreen.HUD.isCrashAlert = false;
			}
			
		} else if (state == FALLING){
			
			inDanger = 1;
			
			if (this.rigidbody.velocity.y <= -5){
					collideObstacleTimer = 0;
					model.Rotate(Vector3.back);
					transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.LookRotation(rigidbody.velocity), 0.1f);
				} else {
					if (Mathf.Abs(rigidbody.velocity.y) <= 1){ // nearnly stop
					
								if (collideObstacleTimer > 2.8f){
									hitGround();
								} else {
									collideObstacleTimer += Time.deltaTime;
								}
					}
				}
			
			
		} else if (state == HIT_GROUND){
			gameOverLoseCount();
			if (!canSmoke){
				// canSmoke is cleared only after smoking was created, so the smoke object exists
				// here.
				smoking.transform.rotation = smokeAngle;
			}
		} else if (state == HIT_WATER){
			gameOverLoseCount();
			// The wreck is kinematic after hitWater, so it sinks by position at one unit per
			// second.
			transform.position += Vector3.down * Time.deltaTime;
			
		} else {
			
			
			// Completion shares the 3 s gameOverTime countdown before the success screen.
			if (canGameOver){
				if (gameOverTime <= 0){
						
					// success
						Main.instance.gameScreen.setupSuccessScreen();
						canGameOver = false;
				} else {
						gameOverTime -= Time.deltaTime;
				}
			}
			
			if (inWater){
				rigidbody.isKinematic = true;
				// Floats the craft 0.2 units up and down around its landing spot, advancing the
				// phase 0.05 per step.
				transform.position = landingPos + Vector3.up * 0.2f * Mathf.Sin(waterSin);
				waterSin += 0.05f;
			} else {
				rigidbody.velocity = Vector3.zero;
			}
			
			
			
		}
	}
}
