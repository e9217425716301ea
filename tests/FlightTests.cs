/*
 * Plays whole missions through the host's text commands and checks the game's state after each
 * step: spawning, pad and autopilot flight, gear and camera, landings, crashes, fuel, rewards and
 * saved progress. Each fact gets a mission running, either through the menus or with one helper
 * call, then advances game time with waits and asserts on the main object, the aircraft, the HUD
 * and the log. A "tap" command sends a message to the n-th active object of a name, so
 * "levelObj(Clone) startMission 3" presses the third active level tile. Several facts start a
 * second or third mission partway through.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightTests : Play
{
	[Fact]
	public void MissionStartsOnTheSpawnRunwayWithSeaRingsWeatherAndHud ()
	{
		// The spawn must be within one unit of the spawn airport's marker on the ground plane;
		// height is not compared.
		Fly ("privateNormal", 8);
		Do ("wait 0.1");
		MissionObject mission = main.activeMission;
		Vector3 offset = aircraft.transform.position - mission.spawnAirport.spawnPos.position;
		Assert.InRange (new Vector2 (offset.x, offset.z).magnitude, 0, 1);
		Assert.True (aircraft.isLanded);
		Vector3 cam = main.gameCam.transform.position;
		// Nine sea tiles are expected, each within 3000 units of the camera on both x and z.
		Paralax[] sea = Object.FindObjectsOfType<Paralax> ();
		Assert.Equal (9, sea.Length);
		Assert.All (sea, s => Assert.True (Mathf.Abs (s.transform.position.x - cam.x) <= 3000 && Mathf.Abs (s.transform.position.z - cam.z) <= 3000));
		Assert.Equal (5, Object.FindObjectsOfType<bonusRing> ().Length);
		Assert.True (main.weather.snow.emit);
		Assert.Equal ("100 %", hud.fuelTxt.text);
		Assert.Equal (((int)aircraft.transform.position.y).ToString (), hud.altitudeTxt.text);
		Assert.Equal (Color.green, hud.altitudeAirportTxt.color);
		Assert.True (hud.marker.gameObject.activeSelf && hud.distanceObject.activeSelf && hud.autoPilotBut.activeSelf);

		// The random helicopter list's second tile must give a Helicopter.
		Do ("tap Main initGameMode", "tap heliRandom selected", "tap levelObj(Clone) startMission 2");
		Assert.IsType<Helicopter> (aircraft);
		// initRandomMission is called directly with the Antonov, which must start on the ground at
		// one of the game screen's Antonov landing airports.
		main.initRandomMission (Aircraft.ANTONOV);
		Do ("wait 0.1");
		Assert.IsType<Antonov> (aircraft);
		Assert.Contains (main.activeMission.spawnAirport, main.gameScreen.antonovLandings);
		Assert.True (aircraft.isLanded);
	}

	[Fact]
	public void PadsTakeOffClimbAndTurnTheAircraft ()
	{
		Fly ("privateNormal");
		// The host presses a pad at its centre plus the given fractions of half its size, so "0 1"
		// is the top middle of the right pad. After five seconds the plane must still be on the
		// ground but rolling at 5 to 100.
		Do ("pad right 0 1", "wait 5");
		Assert.True (aircraft.isLanded);
		Assert.InRange (aircraft.rigidbody.velocity.magnitude, 5, 100);
		TakeOff ();
		float heading = aircraft.transform.eulerAngles.y;
		// Pressing the right edge of the left pad for two seconds must turn the heading by 30 to
		// 180 degrees, measured with DeltaAngle so that a wrap past 360 still counts.
		Do ("pad left 1 0", "wait 2");
		Assert.InRange (Mathf.DeltaAngle (heading, aircraft.transform.eulerAngles.y), 30, 180);
		Assert.Equal (((int)aircraft.transform.position.y).ToString (), hud.altitudeTxt.text);

		Fly ("heliNormal");
		float ground = aircraft.transform.position.y;
		// The helicopter must leave the ground on the same input and climb 10 to 100 units above
		// where it stood.
		Do ("pad right 0 1", "wait 5");
		Assert.False (aircraft.isLanded);
		Assert.InRange (aircraft.transform.position.y, ground + 10, ground + 100);
		// Forward on the left pad for eight seconds must settle the horizontal speed at 30 to
		// 35.5, just above the helicopter's top forward speed of 35 checked in a later fact.
		Do ("pad left 0 -1", "wait 8");
		Vector3 velocity = aircraft.rigidbody.velocity;
		Assert.InRange (new Vector2 (velocity.x, velocity.z).magnitude, 30, 35.5);
		// Releasing the left pad and pulling the right pad down must make it sink at more than one
		// unit per second.
		Do ("pad left up", "pad right 0 -1", "wait 3");
		Assert.InRange (aircraft.rigidbody.velocity.y, -100, -1);
	}

	[Fact]
	public void CameraCyclesAndTheAirlinersGearGoesUpAndDown ()
	{
		Fly ("privateNormal");
		// Only the airliner shows the landing gear control; its camera button then steps from Back
		// to Cockpit to Landing and round to Back.
		Assert.False (hud.landingGearObject.activeSelf);
		Fly ("commercialNormal");
		Assert.True (hud.landingGearObject.activeSelf);
		Assert.Equal ("Back", hud.cameraTxt.text);
		Do ("tap gameScreen changeCamera");
		Assert.Equal ("Cockpit", hud.cameraTxt.text);
		Do ("tap gameScreen changeCamera");
		Assert.Equal ("Landing", hud.cameraTxt.text);
		Do ("tap gameScreen changeCamera");
		Assert.Equal ("Back", hud.cameraTxt.text);

		// Toggling the gear on the ground must leave the wheels down; in the air it raises them
		// within 1.1 seconds with a cat chat line, and a second toggle lowers them again with
		// another.
		Do ("tap gameScreen landingGearToggle", "wait 1.5");
		Assert.True (aircraft.wheelDown);
		TakeOff ();
		Do ("tap gameScreen landingGearToggle", "wait 1.1");
		Assert.False (aircraft.wheelDown);
		Assert.Equal ("OFF", hud.landingGearStateTxt.text);
		Assert.Equal ("Landing gear up!", hud.catChatTxt.text);
		Do ("wait 5", "tap gameScreen landingGearToggle", "wait 1.1");
		Assert.True (aircraft.wheelDown);
		Assert.Equal ("ON", hud.landingGearStateTxt.text);
		Assert.Equal ("Landing gear down! Ready to land pilot!", hud.catChatTxt.text);
	}

	// Degrees between where the game camera looks and the aircraft's look anchor.
	double ViewTurn ()
	{
		Transform cam = main.gameCam.transform;
		Vector3 look = (aircraft.lookAnchor.position - cam.position).normalized;
		// The dot product is clamped because rounding can push it just past 1 or -1, where Acos
		// returns NaN and every range check on it would fail.
		return System.Math.Acos (Mathf.Clamp (Vector3.Dot (cam.forward, look), -1, 1)) * Mathf.Rad2Deg;
	}

	[Fact]
	public void AutopilotTakesOffFliesToTheTargetAndLands ()
	{
		Fly ("commercialNormal");
		// Autopilot takes the controls, so the left pad must stop taking input, and it must raise
		// the wheels within 60 seconds.
		Do ("tap gameScreen toggleAutoPilot");
		Assert.Equal ("ON", hud.autoPilotTxt.text);
		Assert.Equal ("I'll take the control *meow", hud.catChatTxt.text);
		Assert.False (main.gamePad.leftPad.acceptInput);
		Assert.True (WaitFor (() => !aircraft.wheelDown, 60));
		Do ("wait 0.5");
		// Half a second later the camera must face the look anchor within a degree; a drag of 40
		// pixels sideways from the screen centre must turn the view away by 1.5 to 45 degrees.
		Assert.InRange (ViewTurn (), 0, 1);
		Do ("touch 40 0", "wait 0.5");
		Assert.InRange (ViewTurn (), 1.5, 45);
		// During the flight one of the aviation facts must show, and within 300 seconds the
		// aircraft must land at the target with its wheels down.
		Assert.True (WaitFor (() => main.aviationFacts.Contains (hud.catChatTxt.text), 60));
		Assert.True (WaitFor (() => main.gameScreen.successScreen.gameObject.activeSelf, 300));
		Assert.Equal (main.activeMission.targetAirport, aircraft.arrivingAirport);
		Assert.True (aircraft.wheelDown);

		Fly ("commercialNormal");
		// Toggling twice must give manual control back.
		Do ("tap gameScreen toggleAutoPilot", "tap gameScreen toggleAutoPilot");
		Assert.Equal ("OFF", hud.autoPilotTxt.text);
		Assert.True (main.gamePad.leftPad.acceptInput);

		// The third helicopter mission is given 150 seconds to finish on autopilot.
		Fly ("heliNormal", 3);
		Do ("tap gameScreen toggleAutoPilot");
		Assert.True (WaitFor (() => main.gameScreen.successScreen.gameObject.activeSelf, 150));
	}

	[Fact]
	public void LandingAtTheTargetWithWheelsDownShowsTheSuccessScreenAndSavesProgress ()
	{
		Start ();
		// The first private campaign mission is set over its target runway; the cat chat must
		// announce touchdown, then arrival at the target by name, then the success screen opens.
		Do ("tap Main initGameMode", "tap privateNormal selected", "tap levelObj(Clone) startMission 1");
		OverRunway (main.activeMission.targetAirport);
		Assert.True (WaitFor (() => hud.catChatTxt.text == "Touchdown! *meow*", 5));
		Assert.True (WaitFor (() => hud.catChatTxt.text.StartsWith ("Pilot, arrived at " + main.activeMission.targetAirport.locationName), 20));
		Assert.True (WaitFor (() => main.gameScreen.successScreen.gameObject.activeSelf, 5));
		Assert.True (hud.catChatTxt.gameObject.activeInHierarchy);
		SuccessScreen success = main.gameScreen.successScreen;
		// The reward of 20 shows at once, the total reads 20 after a second, and the completed
		// count becomes 1.
		Assert.Equal ("You earned: 20 Flying Time", success.gainedTimeText.text);
		Do ("wait 1");
		Assert.Equal ("Total: 20 Flying Time", success.totalTimeText.text);
		Assert.Equal (1, main.privateCompleted);
		// The banner must have shown the busdriver advert by this point.
		Assert.Contains ("House advert shown: market://details?id=com.example.busdriver", log);

		// nextLevel must load the second private mission and hide the cat chat.
		Do ("tap Main nextLevel");
		Assert.Equal ("privateMission2(Clone)", main.activeMission.name);
		Assert.False (hud.catChatTxt.gameObject.activeSelf);

		// Rebuilding the scene must read back the saved 20 flight time and the one completed
		// mission.
		Program.Start (false);
		Assert.Equal (20, main.flightTime);
		Assert.Equal (1, main.privateCompleted);
	}

	// Lands the started mission's aircraft on the runway of an airport that is neither its start nor its target,
	// the engine failed or not; true when the mission ends in success.
	bool LandsElsewhere (bool engineFailed)
	{
		OverRunway (main.airportList.First (a => a != main.activeMission.targetAirport && a != main.activeMission.spawnAirport));
		if (engineFailed)
			aircraft.engineFailed ();
		// The success screen is given 25 seconds to appear.
		return WaitFor (() => main.gameScreen.successScreen.gameObject.activeSelf, 25);
	}

	[Fact]
	public void ArrivalCountsOnlyAtTheTargetWithGearDownOrAnywhereAfterAnEngineFailure ()
	{
		Fly ("privateNormal");
		// Without an engine failure a landing elsewhere must not count, and the aircraft must sit
		// landed in the NORMAL state; after engineFailed any runway counts.
		Assert.False (LandsElsewhere (false));
		Assert.True (aircraft.isLanded);
		Assert.Equal (Aircraft.NORMAL, aircraft.state);
		Fly ("privateNormal");
		Assert.True (LandsElsewhere (true));

		Fly ("commercialNormal");
		// The airliner raises its gear over the target runway, so the landing must end in
		// HIT_GROUND within five seconds.
		OverRunway (main.activeMission.targetAirport);
		Do ("tap gameScreen landingGearToggle", "wait 1.1");
		Assert.True (WaitFor (() => aircraft.state == Aircraft.HIT_GROUND, 5));
	}

	// Finishes the started mission at once, as a landing at its target would.
	void Arrive ()
	{
		main.gameScreen.setupSuccessScreen ();
	}

	[Fact]
	public void SuccessScreenOffersTheAdvertBonusAndTheRateScreen ()
	{
		// With 290 saved and the game unrated, the first helicopter mission adds 20, giving 310,
		// and the rate screen opens with the Free Flight unlock.
		Start ("flightTime=290", "rated=0");
		Do ("tap Main initGameMode", "tap heliNormal selected", "tap levelObj(Clone) startMission 1");
		Arrive ();
		SuccessScreen success = main.gameScreen.successScreen;
		Assert.Equal (310, main.flightTime);
		Assert.True (success.RateScreen.unlockScreen.activeInHierarchy);
		Assert.Equal ("Free Flight", success.RateScreen.unlockText.text);
		// Going through enjoy, rate and doRate must open the market page, save rated as 1 and show
		// thanks; close then hides the screen.
		Do ("tap RateScreen initEnjoy", "tap RateScreen initRate", "tap RateScreen doRate");
		Assert.True (success.RateScreen.thanksScreen.activeSelf);
		Assert.Contains ("Opened URL: market://details?id=com.evratro.flightsimplanepark", log);
		Assert.Equal (1, PlayerPrefs.GetInt ("rated"));
		Do ("tap RateScreen close");
		Assert.False (success.RateScreen.gameObject.activeSelf);

		// With no AdColony video the bonus request shows a waiting text and hides the next button;
		// after 3.1 seconds a prompt appears, and dismissing it brings back both buttons and the
		// offer text.
		Do ("tap successScreen addBonus");
		Assert.Equal ("Requesting advert...", success.requestText.text);
		Assert.False (success.nextLevelButton.activeSelf);
		Do ("wait 3.1");
		Assert.True (success.prompt.activeSelf);
		Do ("tap successScreen dismissPrompt");
		Assert.True (success.nextLevelButton.activeSelf && success.tryAgainButton.activeSelf);
		Assert.Equal ("Watch Advert for extra 25%?", success.requestText.text);

		// Once a video is available the bonus is 25% of the reward of 20, so 310 + 5 = 315, both
		// in memory and in the saved prefs.
		AVAndroidInterface.AdColony.available = true;
		Do ("tap successScreen addBonus", "wait 0.1");
		Assert.Equal (315, main.flightTime);
		Assert.Equal (315, PlayerPrefs.GetInt ("flightTime"));
		Assert.EndsWith ("\n25% Extra +5", success.gainedTimeText.text);
		Assert.False (success.requestText.gameObject.activeSelf);

		// nextLevel moves to the helicopter mission at index 1, and restart must keep that target
		// and put the aircraft back on the ground.
		Do ("tap Main nextLevel");
		Assert.Equal (1, main.levelSelect.levelSelected);
		Assert.Equal (main.heliMissions [1].targetAirportID, main.activeMission.targetAirport.airportID);
		Do ("tap gameScreen restart");
		Assert.True (aircraft.isLanded);
		Assert.Equal (main.heliMissions [1].targetAirportID, main.activeMission.targetAirport.airportID);
	}

	[Theory]
	[InlineData (5, "\nCollected all the rings +10", 10)]
	[InlineData (3, "\n3 rings +3", 3)]
	public void RingBonusDoublesOnlyWhenAllRingsAreTaken (int picked, string line, int bonus)
	{
		// Both cases set the ring count and the flight bonus to the rings picked; five rings count
		// as all of them and double the bonus to 10, while three give 3. The total is 100000 + 40
		// + bonus, so 100050 or 100043.
		Fly ("privateNormal", 2);
		main.activeMission.numRingPicked = picked;
		main.activeMission.flightBonus = picked;
		Arrive ();
		Assert.EndsWith (line, main.gameScreen.successScreen.gainedTimeText.text);
		Assert.Equal (100000 + 40 + bonus, main.flightTime);
	}

	[Fact]
	public void CampaignProgressCountsOnlyTheNextUnfinishedMission ()
	{
		// With cargoCompleted at 2, finishing mission 1 again must leave it at 2, while finishing
		// mission 3, the next unfinished one, raises and saves 3 and marks the third tile
		// completed.
		Start ("flightTime=100000", "cargoCompleted=2");
		Do ("tap Main initGameMode", "tap cargoNormal selected", "tap levelObj(Clone) startMission 1");
		Arrive ();
		Assert.Equal (2, main.cargoCompleted);
		Do ("tap Main initLevelSelect", "tap levelObj(Clone) startMission 3");
		Arrive ();
		Assert.Equal (3, main.cargoCompleted);
		Assert.Equal (3, PlayerPrefs.GetInt ("cargoCompleted"));
		Assert.True (main.levelSelect.levelObj != null && Children<LevelSelectObject> (main.levelSelect.holder) [2].completed.activeSelf);
	}

	[Fact]
	public void CrashesIntoGroundSeaAndObstacleEndInTheFailScreen ()
	{
		// Each crash point pairs with the state at the same index: ground, then water, then
		// falling from height.
		Vector3[] crashes = { new Vector3 (40, 60, 1100), new Vector3 (300, 35, 300), new Vector3 (0, 200, -120) };
		int[] states = { Aircraft.HIT_GROUND, Aircraft.HIT_WATER, Aircraft.FALLING };
		for (int i = 0; i < 3; i++) {
			if (i == 0)
				Fly ("privateNormal");
			else
				Do ("tap gameScreen backToMenu", "tap levelObj(Clone) startMission 1");
			// levelEndHide must exist while a mission is running.
			Assert.NotNull (GameObject.Find ("levelEndHide"));
			TakeOff ();
			// The pads are released and set to pull down before the aircraft is moved to the crash
			// point and levelled.
			Do ("pad right up", "pad left 0 -1");
			aircraft.transform.position = crashes [i];
			aircraft.transform.rotation = Quaternion.identity;
			// The first wait checks the exact state; the second requires any state at or above
			// HIT_GROUND, which the falling case must also reach.
			Assert.True (WaitFor (() => aircraft.state == states [i], 10));
			Assert.True (WaitFor (() => aircraft.state >= Aircraft.HIT_GROUND, 30));
			// The fail screen must stay hidden 2.9 seconds after the crash and appear within the
			// next 0.3, so it opens about three seconds after it.
			Do ("wait 2.9");
			Assert.False (main.gameScreen.failScreen.activeSelf);
			Assert.True (WaitFor (() => main.gameScreen.failScreen.activeSelf, 0.3f));
		}
		// At the fail screen the banner shows and levelEndHide is gone; restart must bring back
		// the HUD and levelEndHide, and backToMenu returns to the level select.
		Assert.True (main.adverts.activeSelf);
		Assert.Null (GameObject.Find ("levelEndHide"));
		Do ("tap gameScreen restart");
		Assert.True (main.gameScreen.HUD.gameObject.activeSelf && !main.gameScreen.failScreen.activeSelf);
		Assert.NotNull (GameObject.Find ("levelEndHide"));
		Do ("tap gameScreen backToMenu");
		Assert.True (main.levelSelect.gameObject.activeSelf);

		// From free flight, backToMenu goes to the game mode screen instead.
		Do ("tap Main initGameMode", "tap privateFree selected", "tap gameScreen backToMenu");
		Assert.True (main.gameMode.gameObject.activeSelf);
	}

	[Fact]
	public void FuelRunsOutAndAnEmergencyFailsTheEngine ()
	{
		Start ("flightTime=100000");
		// The first private mission's timer is cut to 8; after takeoff the fuel gauge must leave
		// 100% and reach 0% within ten seconds.
		main.privatePlaneMissions [0].timer = 8;
		Do ("tap Main initGameMode", "tap privateNormal selected", "tap levelObj(Clone) startMission 1", "wait 2");
		Assert.Equal ("100 %", hud.fuelTxt.text);
		TakeOff ();
		Assert.NotEqual ("100 %", hud.fuelTxt.text);
		Assert.True (WaitFor (() => hud.fuelTxt.text == "0 %", 10));
		Do ("wait 0.1");
		// Empty fuel must raise the warning, the danger counter, the danger music and an alarm
		// object.
		Assert.Equal ("FUEL EMPTY", hud.warningTxt.text);
		Assert.True (aircraft.inDanger > 0);
		Assert.Equal (main.soundHandler.gameDangerMusic, main.soundHandler.musicSource.clip);
		Assert.NotNull (GameObject.Find ("alarm"));

		Fly ("privateNormal", 6);
		// Mission 6 carries a 20 second emergency timer; 25 seconds on the ground must not fail
		// the engine, while 21 seconds in the air must.
		Assert.Equal (20, main.activeMission.emergencyTimer);
		Do ("wait 25");
		Assert.False (aircraft.engineFail.activeSelf);
		TakeOff ();
		Assert.True (WaitFor (() => aircraft.engineFail.activeSelf, 21));
		Assert.Equal ("ENGINE FAIL", hud.warningTxt.text);
	}

	[Fact]
	public void RingsBoostAndWeatherPointsStartAndStopWeather ()
	{
		Fly ("privateNormal", 2);
		TakeOff ();
		// The ring is scaled to the aircraft's ring size; flying into it counts one ring, adds its
		// value to the flight bonus, hides it and spawns a boost effect.
		bonusRing ring = Object.FindObjectsOfType<bonusRing> () [0];
		Assert.Equal (Vector3.one * aircraft.ringSize, ring.transform.localScale);
		aircraft.transform.position = ring.transform.position;
		Do ("wait 0.1");
		Assert.Equal (1, main.activeMission.numRingPicked);
		Assert.Equal (ring.value, main.activeMission.flightBonus);
		Assert.False (ring.gameObject.activeSelf);
		Assert.NotNull (GameObject.Find ("boostEffect(Clone)"));

		WeatherPoint point = Object.FindObjectsOfType<WeatherPoint> () [0];
		// The weather point is initialised here; inside it the rain particles must come on within
		// six seconds, and 200 units beyond its range they must stop.
		point.init ();
		aircraft.transform.position = point.transform.position;
		Assert.True (WaitFor (() => Shown ("rain").Contains ("rain [particles on]"), 6));
		aircraft.transform.position = point.transform.position + new Vector3 (point.range + 200, 0, 0);
		Assert.True (WaitFor (() => Shown ("rain").Contains ("rain"), 6));

		// Mission 12 must start with sand particles on and a screen shake a second later.
		Fly ("privateNormal", 12);
		Assert.Contains ("sand [particles on]", Shown ("sand"));
		Do ("wait 1");
		Assert.True (main.activeMission.forceShake > 0);
	}

	[Fact]
	public void FreeFlightHasNoTargetTimeLimitOrReward ()
	{
		// Free flight has no target, no reward and a timer of int.MaxValue, and hides the airport
		// height, distance, marker and autopilot controls.
		Start ();
		Do ("tap Main initGameMode", "tap privateFree selected", "wait 1");
		Assert.Null (main.activeMission.targetAirport);
		Assert.Equal (0, main.activeMission.flightReward);
		Assert.Equal (int.MaxValue, main.activeMission.timer);
		Assert.False (hud.airportHeightObject.activeSelf || hud.distanceObject.activeSelf || hud.marker.gameObject.activeSelf || hud.autoPilotBut.activeSelf);
	}

	[Fact]
	public void SpeedLimiterTextBlinkerAndScreenShooterDoTheirPart ()
	{
		Fly ("heliNormal");
		Do ("wait 0.1");
		// The helicopter's top forward speed is 35, with its speedLimiter disabled.
		Assert.Equal (35, aircraft.maxFowardSpeed);
		Assert.False (aircraft.GetComponent<speedLimiter> ().enabled);

		// The blink is detected by the warning's alpha changing within half a second.
		hud.updateWarning ("FUEL EMPTY");
		float before = hud.warningTxt.color.a;
		Do ("wait 0.5");
		Assert.NotEqual (before, hud.warningTxt.color.a);

		// Capture must hide the pad and add a watermark while writing one screen_shoot jpg in the
		// working folder; Single throws if there are none or several, and the file is deleted so a
		// later run finds only its own. After 0.1 seconds the pad returns and the watermark goes.
		Do ("tap ScreenShooter capture");
		Assert.False (main.gamePad.gameObject.activeSelf);
		Assert.NotNull (GameObject.Find ("watermark"));
		string shot = Directory.GetFiles (".", "screen_shoot_*.jpg").Single ();
		File.Delete (shot);
		Do ("wait 0.1");
		Assert.True (main.gamePad.gameObject.activeSelf);
		Assert.Null (GameObject.Find ("watermark"));
	}
}
