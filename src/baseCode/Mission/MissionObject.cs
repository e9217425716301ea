/*
 * Runs one flight mission. init clones the aircraft onto the spawn airport, resets the HUD and
 * weather, and on first use lays out bonus rings between the two airports. Update then drives, per
 * frame, the camera for each aircraft state, the HUD readouts, the off-screen target marker, the
 * landing guides, the emergency engine failure and the positional wind and ocean audio. When
 * targetAirport is null, freeFlight skips everything that needs a target. end destroys the
 * aircraft and this object; restart re-shows the LevelEndHide objects and reruns init.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionObject : MonoBehaviour {

	public Aircraft			mainAircraft;
	public Aircraft			aircraft;
	public AirportData		spawnAirport;
	public AirportData		targetAirport;
	public int				spawnAirportID;
	public int				targetAirportID;
	public float			timer = 60.0f;
	public float			emergencyTimer;
	public string 			missionDesc;
	public int 				cameraMode;
	public int 				flightRequirement;
	public int				flightReward;
	public int 				flightBonus;
	public int 				weather;
	
	public int				numRings;
	public int				numRingPicked;
	
	
	private bool inMission;
	
	private bool spawnRing = true;
	private List<bonusRing> rings = new List<bonusRing>();

	private tk2dCamera m_camera;
	/// <summary>
	/// Ratios from screen pixels to UI units; Start corrects them for letterboxing.
	/// </summary>
	private float m_fDivX = 1.0f;
	private float m_fDivY = 1.0f;
	/// <summary>
	/// Runtime countdown copied from emergencyTimer in init, so a restart starts with the full
	/// value.
	/// </summary>
	private float _emergencyTimer;
	
	private bool updateWheelApproach = false;
	private bool approachAirportChat = true;
	private bool touchDownAirportChat = true;
	
	/// <summary>
	/// Whether the target marker was on screen last frame; the sprite changes only when this flips.
	/// </summary>
	private bool insideTarget = true;
	
	private bool attachMode = false;
	
	public float forceShake = 0;
	
	public float forceWheelTimer = 0;
	
	private float flashWheelTimer = 0;
	private bool flashWheelState = true;
	
	private float beepDelay = 0;
	
	private float camWinX = 0;
	private float camWinY = 0;
	
	public bool freeFlight = false;
	
	private LevelEndHide[] tempObjects;
	
	private Vector3 dragCam;
	private Vector3 dragCamTarget;
	private float vertShift;
	private float horiShift;
	private float resetTimer;

	/// <summary>
	/// Example: native 960x640 and target 1920x1080 give divX 2 and divY 1.6875. Because divX is
	/// larger, width becomes round(960*1.6875) = 1620, rateX = 1620/1920 = 0.84375, and divX
	/// becomes 1.6875. Both axes then share the smaller scale.
	/// </summary>
	void Start(){
		m_camera = Main.instance.UICam;
		m_fDivX = m_camera.TargetResolution.x/m_camera.NativeResolution.x;
		m_fDivY = m_camera.TargetResolution.y/m_camera.NativeResolution.y;
		
		if(m_fDivX > m_fDivY)
		{
			float width = Mathf.Round(m_camera.NativeResolution.x * m_fDivY);
			float rateX = width / m_camera.TargetResolution.x;
			m_fDivX = m_fDivX * rateX;
		}
		else
		{
			float height = Mathf.Round(m_camera.NativeResolution.y * m_fDivX);
			float rateY = height / m_camera.TargetResolution.y;
			m_fDivY = m_fDivY * rateY;
		}

		// Collected once; FindObjectsOfType returns only active objects, so anything hidden at
		// this point is not re-shown by restart.
		tempObjects=FindObjectsOfType<LevelEndHide>();
	}

	public void init(){
		forceShake = 0;
		
		flightBonus = 0;
		numRingPicked = 0;
		
		dragCamTarget = dragCam = Vector3.zero;

		approachAirportChat = touchDownAirportChat = true;
		
		// A fresh aircraft is cloned on every init; restart destroys the previous one first.
		aircraft = (Aircraft) MonoBehaviour.Instantiate(mainAircraft);
		// A timer of zero or less keeps the aircraft's own fuelTimeMax.
		if(timer>0)
			aircraft.fuelTimeMax = timer;
		
		aircraft.init();
		
		Vector3 spawnPos = spawnAirport.spawnPos.position;
		spawnPos.y += aircraft.wheelPos.localPosition.y;
		
		aircraft.transform.rotation = spawnAirport.spawnPos.rotation;
		aircraft.transform.position = spawnPos;
		
		Main.instance.gameScreen.HUD.init();
		
		insideTarget = true;
		Main.instance.gameScreen.HUD.marker.SetSprite(4);
		
		inMission = true;
		updateWheelApproach = false;
		
		// Copied here so the countdown in Update never changes the configured value.
		_emergencyTimer = emergencyTimer;
		
		forceWheelTimer = 0.0f;
		
		Main.instance.weather.initWeather(weather);
		
		foreach(WeatherPoint point in Main.instance.gameScreen.weatherPoints)
			point.init();
		
		freeFlight = targetAirport==null;
		
		if(!freeFlight){
		// Rings are created only on the first init. Later inits, from restart, re-activate the
		// same rings instead of spawning more.
		if(spawnRing){
			spawnRing = false;
			
			int count = numRings;
			
			// horizontal or vertical spawn
			Vector3 st = spawnAirport.anchor.position;
			Vector3 ed = targetAirport.anchor.position;
			// 10% of the time both ends drop to height 0, 10% only the end does, 10% both keep the
			// anchor heights (an empty statement), and 70% only the start drops.
			float dir = Random.value;
			if(dir<0.1f)
				st.y = ed.y = 0;
			else if(dir<0.2f)
				ed.y = 0;
			else if(dir<0.3f);
			else
				st.y = 0;
			
			Vector3 dist = ed - st;
			Vector3 dir3 = dist.normalized;
			// Ring k sits at st + spawnOffset*k, covering 85% of the route. For example, 5 rings
			// over 1000 units give steps of 170 and rings at 850, 680, 510, 340 and 170.
			Vector3 spawnOffset = dir3*dist.magnitude*0.85f/numRings;
			// Flattened after spawnOffset is computed, so the ring rotation is yaw only while the
			// positions still follow the slope.
			dist.y = 0;

			Quaternion rot = Quaternion.LookRotation(dist);
			
			float heightOffset = 0;
			
			for (;count>0;count--){
				Vector3 pos = st + spawnOffset * count;
				pos.y += heightOffset;
				
				
				// Random.Range(-1,2) on ints yields -1, 0 or 1, so the height drifts by a random
				// walk of at most maxUpSpeed per ring. The farthest ring, placed first, gets no
				// offset.
				heightOffset += Random.Range(-1,2)*aircraft.maxUpSpeed;
				
				bonusRing curRing = (bonusRing) MonoBehaviour.Instantiate(Main.instance.ring, pos, rot);
				curRing.transform.parent = transform;
				// extra sideways shift to diversify ring positions
				curRing.transform.position = curRing.transform.position + curRing.transform.right * aircraft.maxUpSpeed * Random.Range(-1,2);
				
				curRing.setup(aircraft.ringSize,1+targetAirport.difficulty);
				
				rings.Add(curRing);
			}
		}else{
			for (int i=0;i<rings.Count;i++){
				// set status active
				rings[i].init();
			}
		}}
		
		Main.instance.gameScreen.HUD.airportHeightObject.gameObject.SetActive(!freeFlight);
		Main.instance.gameScreen.HUD.marker.gameObject.SetActive(!freeFlight);
		Main.instance.gameScreen.HUD.distanceObject.gameObject.SetActive(!freeFlight);
		Main.instance.gameScreen.HUD.aircraftGuide.gameObject.SetActive(false);
		Main.instance.gameScreen.HUD.airportGuide.gameObject.SetActive(false);
			
		Main.instance.gameScreen.setupGameScreen();
	}

	/// <summary>
	/// The rings are children of this object, so they are destroyed with it.
	/// </summary>
	public void end(){
		Destroy(aircraft.gameObject);
		Destroy(gameObject);
	}
	
	public void restart(){

		foreach(LevelEndHide obj in tempObjects)
			obj.gameObject.SetActive(true);
		Destroy(aircraft.gameObject);
		init();
	}

	/// <summary>
	/// inMission is only set by init, so nothing runs before the first init.
	/// </summary>
	void Update(){
		if(inMission){
			// aircraft control
			if(aircraft.state==Aircraft.NORMAL){
				bool isPilot = false;
				
				int matchCameraMode = Main.instance.gameScreen.cameraMode;
				
				// While forceWheelTimer is positive, the landing camera overrides the player's
				// chosen view.
				if(forceWheelTimer>0.0f){
					forceWheelTimer -= Time.deltaTime;
					matchCameraMode = GameScreen.LANDING_CAMERA;
				}
				
				Vector3 camTarget; Transform lookTarget;
				// Only the back camera takes attachMode from the aircraft and allows autopilot
				// dragging; the cockpit and landing views always lock to their anchor.
				switch(matchCameraMode){
				case GameScreen.BACK_CAMERA:
					camTarget = aircraft.cameraAnchor.position;
					lookTarget = aircraft.lookAnchor;
					attachMode = aircraft.attachMode;
					
					isPilot = true;
					break;
				case GameScreen.COCKPIT_CAMERA:
					camTarget = aircraft.cockpitAnchor.position;
					lookTarget = aircraft.cockpitAnchor.transform;
					attachMode = true;
					break;
				default:
					camTarget = aircraft.landingAnchor.position;
					lookTarget = aircraft.landingAnchor.transform;
					attachMode = true;
					break;
				}
				
				if(attachMode)
					Main.instance.gameCam.transform.position = camTarget;
				else{
					Main.instance.gameCam.transform.position = camTarget;
				}
				
				// forceShake counts down in seconds. In attach mode it jitters the rotation by up
				// to 0.3 degrees; otherwise it aims at a random point within shakeMagnitude of the
				// look target.
				if(forceShake>0){
					if(attachMode){
						Main.instance.gameCam.transform.rotation = lookTarget.rotation;
						Main.instance.gameCam.transform.Rotate(Main.instance.gameCam.transform.right * UnityEngine.Random.Range(-0.3f,0.3f) + Main.instance.gameCam.transform.up * UnityEngine.Random.Range(-0.3f,0.3f));
					}else
					Main.instance.gameCam.transform.LookAt(lookTarget.position + UnityEngine.Random.insideUnitSphere * aircraft.shakeMagnitude);
					forceShake-=Time.deltaTime;
				}else{
					if(attachMode)
						Main.instance.gameCam.transform.rotation = lookTarget.rotation;
					else
						Main.instance.gameCam.transform.LookAt(lookTarget.position);
				}
				
				// Touch drags add a fifth of the pixel delta, so 50 pixels add 10, clamped to ±35.
				// After 5 seconds without a drag, the shift decays by 1% per frame.
				if(aircraft.autoPilot && isPilot){
					if (Input.touchCount > 0) {
						Touch touch = Input.GetTouch(0);
						
						if (touch.phase == TouchPhase.Moved){
							horiShift = Mathf.Clamp(horiShift + touch.deltaPosition.x/5, -35,35);
							vertShift = Mathf.Clamp(vertShift + touch.deltaPosition.y/5, -35,35);
							resetTimer = 5.0f;
						}
					}
					
					if(resetTimer<=0){
						horiShift*=0.99f;
						vertShift*=0.99f;
					}else
						resetTimer -= Time.deltaTime;
					
					dragCamTarget = Main.instance.gameCam.transform.up*horiShift + Main.instance.gameCam.transform.forward * vertShift;
					// dragCam eases toward the target and is applied as Euler angles on top of the
					// anchored rotation.
					dragCam = Vector3.Lerp(dragCam, dragCamTarget, Time.deltaTime);
					
					Main.instance.gameCam.transform.Rotate(dragCam);
				}
					
			}else if(aircraft.state == Aircraft.FALLING){
				// While falling, the camera stays 3 units above the chase anchor, covers 80% of
				// the gap each frame, and shakes at double magnitude.
				Vector3 camTarget = aircraft.cameraAnchor.position; camTarget.y+=3;
				Main.instance.gameCam.transform.position = Vector3.Lerp(Main.instance.gameCam.transform.position,camTarget,0.8f);
				Main.instance.gameCam.transform.LookAt(aircraft.lookAnchor.position + UnityEngine.Random.insideUnitSphere * aircraft.shakeMagnitude*2.0f);
			
			}else if (aircraft.state == Aircraft.COMPLETE){
				// After completion the camera sits above and beside the aircraft and sways its aim
				// with two slow sine waves.
				Main.instance.gameCam.transform.position = aircraft.transform.position + Vector3.up * aircraft.airportDetectionRange * 0.25f + Vector3.right * aircraft.airportDetectionRange * 0.15f;
				Main.instance.gameCam.transform.LookAt(aircraft.transform.position + Main.instance.gameCam.transform.right * Mathf.Sin(camWinX) * 3.0f + Main.instance.gameCam.transform.up * Mathf.Sin(camWinY) * 3.0f);
				
				camWinX += Time.deltaTime*0.3f;
				camWinY += Time.deltaTime*0.1f;
			
			}else{
				Main.instance.gameCam.transform.LookAt(aircraft.lookAnchor.position);
			}
			
			// update hor line
			if(attachMode){
				Main.instance.gameScreen.HUD.groundLine.transform.rotation = Quaternion.Euler(0,0,-Main.instance.gameCam.transform.localEulerAngles.z);
				Main.instance.gameScreen.HUD.guideLine.transform.rotation = Quaternion.identity;
			}else{
				Main.instance.gameScreen.HUD.groundLine.transform.rotation = Quaternion.identity;
				Main.instance.gameScreen.HUD.guideLine.transform.rotation = Quaternion.Euler(0,0,aircraft.model.transform.localEulerAngles.z);
			}
			Vector3 groundPos = Main.instance.gameScreen.HUD.transform.position; groundPos.y = -aircraft.model.transform.forward.y * 5;
			Main.instance.gameScreen.HUD.groundLine.transform.position = groundPos;
			
			float height = aircraft.transform.position.y;
			Main.instance.gameScreen.HUD.altitudeTxt.text = ""+(int) height;
			
			// danger alarm
			if(aircraft.inDanger>0){
				aircraft.inDanger-=Time.deltaTime;
				if(beepDelay<=0){
					Main.instance.soundHandler.playAudio(Main.instance.soundHandler.alarm, Vector3.zero);
					beepDelay = Mathf.Clamp(height/1000.0f,0.1f,1.0f);
				}else
					beepDelay-=Time.deltaTime;
			}
			
			float moveSpeed = aircraft.rigidbody.velocity.magnitude;
			Main.instance.gameScreen.HUD.speedTxt.text = ""+(int) moveSpeed;
			
			if(!freeFlight){
				// update airport height
				Vector3 toTarget = aircraft.transform.position - targetAirport.anchor.position;
				Main.instance.gameScreen.HUD.altitudeAirportTxt.text = ""+(int) toTarget.y;
				if(toTarget.y>=0)
					Main.instance.gameScreen.HUD.altitudeAirportTxt.color = Color.green;
				else
					Main.instance.gameScreen.HUD.altitudeAirportTxt.color = Color.red;
				
				// update distance
				float distance = Mathf.Max(0,toTarget.magnitude-aircraft.airportDetectionRange);
				Main.instance.gameScreen.HUD.distanceTxt.text = ""+(int) distance;
	
				// update marker
				Vector3 targetScreen = Main.instance.gameCam.WorldToScreenPoint(targetAirport.anchor.position);
				targetScreen.x = (targetScreen.x-Screen.width/2)/m_fDivX/100;
				targetScreen.y = (targetScreen.y-Screen.height/2)/m_fDivY/100;
				bool inRange = true;
				
				if(targetScreen.z<0){
					targetScreen.y = targetScreen.z;
					inRange = false;
				}
				targetScreen.z = 0;
				
				if(inRange){
					// Markers beyond radius 1.5 are pinned to that circle and counted as off
					// screen.
					if(targetScreen.magnitude>1.5f){
						targetScreen.Normalize();
						targetScreen*=1.5f;
						inRange = false;
					}
				}else{
					targetScreen.Normalize();
					targetScreen*=1.5f;
				}
					
				Main.instance.gameScreen.HUD.marker.transform.position = targetScreen;
				
				if(inRange!=insideTarget){
					insideTarget = inRange;
					
					if(insideTarget){
						Main.instance.gameScreen.HUD.marker.transform.rotation = Quaternion.identity;
						Main.instance.gameScreen.HUD.marker.SetSprite(4);
					}else{
						Main.instance.gameScreen.HUD.marker.SetSprite(7);
					}
				}
				
				// update touchdownGuide
				bool matchWheelApproach = false;
				// The landing guides appear only with the target on screen, the gear down and
				// distance within the detection range. For a range of 500, that means within 1000
				// units of the anchor.
				if(insideTarget){
					if(distance <= aircraft.airportDetectionRange && aircraft.wheelDown)
						matchWheelApproach = true;
				}else{
					// Off screen, the marker turns to point along its direction from the screen
					// centre.
					Main.instance.gameScreen.HUD.marker.transform.rotation = Quaternion.Euler(0,0,Mathf.Atan2(targetScreen.y,targetScreen.x)*180.0f/Mathf.PI);
				}
				
				if(matchWheelApproach!=updateWheelApproach){
					updateWheelApproach = matchWheelApproach;
					Main.instance.gameScreen.HUD.aircraftGuide.gameObject.SetActive(updateWheelApproach);
					Main.instance.gameScreen.HUD.airportGuide.gameObject.SetActive(updateWheelApproach);
				}
				
				// update offset guides
				if(updateWheelApproach){
					// A height difference of 100 units gives 0.5; the aircraft guide moves up and
					// the airport guide down by the same amount, clamped to ±2.
					float heightDiff = Mathf.Clamp((aircraft.wheelPos.position.y-targetAirport.anchor.position.y)/200, -2,2);
					Vector3 shift = Vector3.zero; shift.y = heightDiff;
					Main.instance.gameScreen.HUD.aircraftGuide.transform.position = shift;
					shift.y = -heightDiff;
					Main.instance.gameScreen.HUD.airportGuide.transform.position = shift;
				}
				
				// Emergency fuel check
				if(!aircraft.isLanded && _emergencyTimer>0){
					_emergencyTimer -= Time.deltaTime;
					if(_emergencyTimer<=0){
						aircraft.engineFailed();
					}
				}
				
				// wheel State
				if(aircraft.state == Aircraft.NORMAL){
					// Inside range, the gear text is red if up and green if down. Outside range
					// and airborne, a lowered gear flashes red, toggling every 0.2 s. Fixed-gear
					// aircraft leave the colour alone.
					if(distance<=0){
						if(!aircraft.fixedWheel){
							if(!aircraft.wheelDown)
								Main.instance.gameScreen.HUD.landingGearStateTxt.color = Color.red;
							else
								Main.instance.gameScreen.HUD.landingGearStateTxt.color = Color.green;
						}
						
						// The approach and touchdown messages each fire once per init, because the
						// flags reset there.
						if(approachAirportChat){
							Main.instance.gameScreen.HUD.updateCatChat("Pilot!, We are approaching "+targetAirport.locationName+", Prepare for landing!",Hud.ANNOUNCE);
							approachAirportChat = false;
						}
					}else{
						if(!aircraft.isLanded && !aircraft.fixedWheel){
							if(aircraft.wheelDown){
								Color flashColor = Color.red;
								
								if(flashWheelState)
									flashColor.a = 1;
								else
									flashColor.a = 0;
								
								if(flashWheelTimer<0){
									flashWheelState = !flashWheelState;
									flashWheelTimer = 0.2f;
								}else
									flashWheelTimer-=Time.deltaTime;
								
								Main.instance.gameScreen.HUD.landingGearStateTxt.color = flashColor;
							}
							else
								Main.instance.gameScreen.HUD.landingGearStateTxt.color = Color.green;
						}
					}
						
					if(touchDownAirportChat){
						// Touchdown counts only at the target, matched by location name.
						if(aircraft.isLanded && aircraft.arrivingAirport!=null && targetAirport.locationName == aircraft.arrivingAirport.locationName){
							Main.instance.gameScreen.HUD.updateCatChat("Touchdown! *meow*",Hud.NORMAL);
							touchDownAirportChat = false;
						}
					}
				}
			}
			
			// sound adjustment
			
			Vector3 lowWindPos = Main.instance.gameCam.transform.position;
			// The low wind follows the camera within heights 100–550, and the high wind stays at
			// 700 or above. Above 1000, forceShake is reset to 1 every frame, so the shake
			// continues.
			lowWindPos.y = Mathf.Clamp(lowWindPos.y,100,550);
			Main.instance.soundHandler.lowWind.transform.position = lowWindPos;
			
			Vector3 afterWindPos = Main.instance.gameCam.transform.position;
			afterWindPos.y = Mathf.Max(afterWindPos.y,700);
			if(afterWindPos.y>=1000) forceShake = 1;
			Main.instance.soundHandler.hiWind.transform.position = afterWindPos;
			
			Vector3 seaPos = Main.instance.gameCam.transform.position;
			seaPos.y = 22;
			Main.instance.soundHandler.ocean.transform.position = seaPos;
			
			// Example: a speed of 300 gives an ambient pitch of 1.5, within the 0.8–2.2 range.
			float soundPitch = Mathf.Clamp(moveSpeed/200.0f,0.8f,2.2f);
			Main.instance.soundHandler.lowWind.pitch = Main.instance.soundHandler.hiWind.pitch = Main.instance.soundHandler.ocean.pitch = soundPitch;

			aircraft.engineSound.pitch = Mathf.Clamp(moveSpeed/aircraft.maxFowardSpeed,0.7f,1.3f);
			aircraft.engineSound.volume = Main.instance.soundHandler.sfxVol;
		}
	}
}
