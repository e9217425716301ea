/*
 * Assembles, through the engine's own API, the object tree and field values that the game's
 * scripts expect when a scene loads. Build starts with Engine.Reset and ends with Engine.Load,
 * wiring Main's fields in between. Its steps depend on order: the game screen step sets
 * main.gamePad and the aircraft prefabs, and the screenshot settings, World and Campaigns then
 * read them. Obj and Add create and parent objects, Fill uses reflection to give each null public
 * field a new child named after it, Nest reparents such children, and Box adds a tagged collider.
 * DemoScene reuses these helpers for a smaller scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

// Builds in code the game's scene as Unity would load it: every field a script reads is set, objects are named
// after the field that holds them, art and sound are blank placeholders.
public static class GameScene
{
	// The five airports: spawn points on the runway tops (y 50), 1400 to 2300 m apart, the way each runway faces, names.
	static readonly Vector3[] spawns = { new Vector3 (0, 50, 1200), new Vector3 (1141, 50, 371), new Vector3 (705, 50, -971),
		new Vector3 (-705, 50, -971), new Vector3 (-1141, 50, 371) };
	/// <summary>
	/// Matched by index with spawns: each entry is the direction a runway faces and a plane points
	/// at spawn, and an entry with a nonzero x makes World lay that runway and its island along X.
	/// </summary>
	static readonly Vector3[] ways = { Vector3.forward, Vector3.right, Vector3.back, Vector3.back, -Vector3.right };
	static readonly string[] places = { "Gull Harbor", "Pine Point", "Red Cliffs", "Sandy Bay", "Cape Lumen" };

	public static void Build ()
	{
		// Engine.Load is called only after every object and field below exists.
		Engine.Reset ();
		Main main = Add<Main> ("Main");
		Transform m = main.transform;
		main.gameCam = Add<Camera> ("gameCam", m, 0, 100, -50);
		main.UICam = UICamera (m);

		SoundHandler sound = Add<SoundHandler> ("soundHandler", m);
		// Every public AudioClip field of SoundHandler gets a blank clip named after it, with
		// length 60 if the name ends in "Music" and 1 otherwise; impacts is an array, not an
		// AudioClip, so it is set on its own below.
		foreach (FieldInfo f in typeof(SoundHandler).GetFields ())
			if (f.FieldType == typeof(AudioClip))
				f.SetValue (sound, new AudioClip (f.Name, f.Name.EndsWith ("Music") ? 60 : 1));
		sound.impacts = new [] { new AudioClip ("impact1", 1), new AudioClip ("impact2", 1) };
		// Fill only touches fields that are still null, so the clips set above stay as they are.
		Fill (sound);
		main.soundHandler = sound;

		main.weather = Add<Weather> ("weather", m);
		Fill (main.weather);
		main.weather.sand.enableEmission = false;

		main.mainMenu = Add<MainMenu> ("mainMenu", m);
		Fill (main.mainMenu);
		// musicText and sfxText are text meshes made by Fill just above; they start reading ON.
		main.mainMenu.musicText.text = "Music: ON";
		main.mainMenu.sfxText.text = "SFX: ON";
		main.adverts = Obj ("adverts", m);
		main.mainMenu.ads = DynamicAd (main.adverts.transform);

		main.moreGames = MoreGames (m);
		main.moreGames.gameObject.SetActive (false);
		main.gameMode = GameMode (m);
		main.levelSelect = LevelSelect (m);
		main.gameScreen = Add<GameScreen> ("gameScreen", m);
		// Must come before the screenshot settings, because it is what sets main.gamePad, and
		// before World and Campaigns, which use the game screen's landing lists and aircraft
		// prefabs.
		GameScreen (main, main.gameScreen);

		ScreenShooter shooter = Add<ScreenShooter> ("ScreenShooter", m);
		shooter.notIncluded = new [] { main.gamePad.gameObject };
		// The watermark starts inactive but is listed in forceIncluded, and it carries the title
		// text as its child.
		shooter.forceIncluded = new [] { Hidden ("watermark", m) };
		Text ("title", shooter.forceIncluded [0].transform, "Flight Simulator: Plane Parking");

		main.sea = Prefab ("sea").AddComponent<Paralax> ();
		Box (main.sea.gameObject, new Vector3 (Paralax.size, 2, Paralax.size), "Water");
		main.damagedPrefab = Prefab ("damagedPrefab");
		Add<ParticleSystem> ("smoke", main.damagedPrefab.transform);
		main.explodePrefab = Prefab ("explodePrefab");
		Add<ParticleSystem> ("explosion", main.explodePrefab.transform);
		main.ring = Prefab ("ring").AddComponent<bonusRing> ();
		main.ring.gameObject.layer = 2;
		Box (main.ring.gameObject, Vector3.one, "Untagged", true);
		main.boostEffect = Prefab ("boostEffect").AddComponent<ParticleSystem> ();
		main.boostEffect.duration = 1;
		main.aviationFacts = new [] {
			"Did you know? A Boeing 747 has about six million parts *meow",
			"Did you know? Pilots and co-pilots eat different meals, in case one makes them ill",
			"Did you know? The Wright brothers' first flight lasted 12 seconds",
			"Did you know? Airliners usually cruise at about 35,000 feet",
			"Did you know? Lightning strikes most airliners about once a year, safely" };

		// World writes the landing lists on main.gameScreen and Campaigns reads its aircraft, so
		// both run only after the game screen is built.
		World (main);
		Campaigns (main);

		InHouseAds ads = Add<InHouseAds> ("InHouseAds");
		ads.url = AdvertsUrl ();
		Engine.Load ();
	}

	// The airports (runway boxes tagged "Landing" holding AirportData), their islands, and one obstacle.
	static void World (Main main)
	{
		Transform w = Obj ("World").transform;
		main.airportList = new AirportData[spawns.Length];
		for (int i = 0; i < spawns.Length; i++) {
			Vector3 s = spawns [i], f = ways [i];
			// the runway reaches 300 m behind spawnPos and 500 m ahead of it; planes land coming back from ahead
			// it is 60 m wide: the helicopter's autopilot coasts up to some 30 m past the anchor before it sets down
			Vector3 c = s + f * 100;
			bool alongX = f.x != 0;
			// Traced for airport 2: spawn (1141, 50, 371) faces +X, so c is (1241, 50, 371), and
			// the 800 m box spans x 841 to 1641. Centred 5 below the spawn height with a height of
			// 10, its top lies at y 50, level with spawnPos.
			AirportData a = Add<AirportData> ("airport" + (i + 1), w, c.x, s.y - 5, c.z);
			Box (a.gameObject, alongX ? new Vector3 (800, 10, 60) : new Vector3 (60, 10, 800), "Landing");
			a.spawnPos = Obj ("spawnPos", a.transform).transform;
			a.spawnPos.position = s;
			a.spawnPos.rotation = Quaternion.LookRotation (f);
			a.anchor = Obj ("anchor", a.transform).transform;
			a.anchor.position = s + f * 25;
			a.locationName = places [i];
			// difficulty runs 0 to 4 and airportID 1 to 5, and Missions turns an airportID back
			// into an index into places by subtracting 1.
			a.difficulty = i;
			a.airportID = i + 1;
			main.airportList [i] = a;
			// Each island runs from y 0 to 47, so the runway box, which spans y 40 to 50, sits
			// partly inside it; the island is also wider (120 m) and longer (900 m).
			GameObject island = Obj ("island" + (i + 1), w, c.x, 23.5f, c.z);
			Box (island, alongX ? new Vector3 (900, 47, 120) : new Vector3 (120, 47, 900), "Ground");
		}
		// The obstacle stands at the origin, 100 m square and reaching from y 25 to 425.
		Box (Obj ("obstacle", w, 0, 225, 0), new Vector3 (100, 400, 100), "Obstacle");
		AirportData[] all = main.airportList;
		GameScreen gs = main.gameScreen;
		gs.heliLandings = all;
		gs.privatePlaneLandings = all;
		// The helicopter and the private plane can land at all five airports, the airliner only at
		// airports 1 to 4, and the cargo plane at 2, 3 and 5.
		gs.airlinerLandings = new [] { all [0], all [1], all [2], all [3] };
		gs.antonovLandings = new [] { all [1], all [2], all [4] };
	}

	// Fifteen campaign missions for each aircraft (prefabs).
	static void Campaigns (Main main)
	{
		GameScreen gs = main.gameScreen;
		main.privatePlaneMissions = Missions ("privateMission", gs.privatePlane, "Fly the owner to ");
		main.heliMissions = Missions ("heliMission", gs.helicopter, "Rescue flight to ");
		main.jetplaneMissions = Missions ("airlinerMission", gs.airliner, "Take the passengers to ");
		main.antonovMissions = Missions ("cargoMission", gs.antonov, "Deliver the cargo to ");
	}

	/// <summary>
	/// Builds fifteen prefabs named name1 to name15. Routes, rewards, rings, weather and
	/// emergencies come from the index i alone, so all four aircraft get the same set.
	/// </summary>
	static MissionObject[] Missions (string name, Aircraft aircraft, string desc)
	{
		MissionObject[] list = new MissionObject[15];
		for (int i = 0; i < 15; i++) {
			MissionObject mo = list [i] = Prefab (name + (i + 1)).AddComponent<MissionObject> ();
			mo.mainAircraft = aircraft;
			mo.spawnAirportID = i % 5 + 1;
			// The target is the spawn airport moved on by 1 + i / 5 (1, 2 or 3), wrapping after 5,
			// so it never equals the spawn airport: i = 0 gives 1 to 2, i = 5 gives 1 to 3, and i
			// = 14 gives 5 to 3.
			mo.targetAirportID = (i % 5 + 1 + i / 5) % 5 + 1;
			mo.missionDesc = desc + places [mo.targetAirportID - 1];
			// The reward rises by 20 with each mission, from 20 for the first to 300 for the
			// fifteenth.
			mo.flightReward = 20 + 20 * i;
			mo.timer = 300;
			// Missions 2, 5, 8, 11 and 14 (i % 3 == 1) have five rings each.
			mo.numRings = i % 3 == 1 ? 5 : 0;
			// Only i = 3, 7 and 11 get weather, and they get types 1, 2 and 3.
			mo.weather = i % 4 == 3 ? 1 + i / 4 : 0;
			// Each mission carries a 200 by 600 by 200 trigger on layer 2 with a LevelEndHide,
			// centred at local (923, 300, -300).
			GameObject hide = Obj ("levelEndHide", mo.transform, 923, 300, -300);
			hide.layer = 2;
			hide.AddComponent<LevelEndHide> ();
			Box (hide, new Vector3 (200, 600, 200), "Untagged", true);
			// Missions 6 and 13 get an emergency timer of 20 and an "(emergency)" note in their
			// description.
			if (i == 5 || i == 12) {
				mo.emergencyTimer = 20;
				mo.missionDesc += " (emergency)";
			}
		}
		return list;
	}

	static void GameScreen (Main main, GameScreen gs)
	{
		Transform t = gs.transform;
		Hud hud = gs.HUD = Add<Hud> ("HUD", t);
		Fill (hud);
		// Fill has made the HUD's parts as its children. Nest then moves each text under the
		// object that displays it, so deactivating that object also hides the text; the chat text
		// moves up to the game screen itself.
		Nest (gs.gameObject, hud.catChatTxt);
		Nest (hud.warningDisplay, hud.warningTxt);
		Nest (hud.landingGearObject, hud.landingGearStateTxt);
		Nest (hud.distanceObject, hud.distanceTxt);
		Nest (hud.airportHeightObject, hud.altitudeAirportTxt);
		Nest (hud.autoPilotBut, hud.autoPilotTxt);
		hud.warningTxt.gameObject.AddComponent<TextBlinker> ();
		hud.warningDisplay.SetActive (false);
		hud.crashWarning.SetActive (false);
		hud.catChatTxt.gameObject.SetActive (false);
		hud.aircraftGuide.gameObject.SetActive (false);
		hud.airportGuide.gameObject.SetActive (false);
		Text ("crashWarningTxt", hud.crashWarning.transform, "PULL UP!");

		gs.gameInterface = Obj ("gameInterface", t);
		GamePad pad = main.gamePad = Add<GamePad> ("gamePad", gs.gameInterface.transform);
		// The pads sit 3.5 either side of centre and 2 below it; enableX is true only on the left
		// pad.
		pad.leftPad = Pad ("leftPad", pad.transform, -3.5f, true);
		pad.rightPad = Pad ("rightPad", pad.transform, 3.5f, false);

		gs.failScreen = Hidden ("failScreen", t);
		Text ("failTxt", gs.failScreen.transform, "Mission Failed!");

		SuccessScreen ss = gs.successScreen = Add<SuccessScreen> ("successScreen", t);
		ss.gameObject.SetActive (false);
		// RateScreen is added before Fill (ss), and Fill skips fields that are already set, so it
		// keeps this component instead of making a bare child; Fill (rate) then creates the rate
		// screen's own parts.
		rateScreen rate = ss.RateScreen = Add<rateScreen> ("RateScreen", ss.transform);
		Fill (ss);
		ss.prompt.SetActive (false);
		Text ("promptTxt", ss.prompt.transform, "No advert available at the moment, please try again later");
		rate.gameObject.SetActive (false);
		Fill (rate);
		Nest (rate.unlockScreen, rate.unlockText);
		Nest (rate.unlockScreen, rate.unlockIcon);
		Text ("unlockTitle", rate.unlockScreen.transform, "New mode unlocked!");
		Text ("enjoyTxt", rate.enjoyScreen.transform, "Enjoying the game?");
		Text ("rateTxt", rate.doRateScreen.transform, "Rate us 5 stars?");
		Text ("thanksTxt", rate.thanksScreen.transform, "Thank you!");
		// All four pages start inactive, along with the rate screen and the success screen holding
		// them.
		foreach (GameObject g in new [] { rate.unlockScreen, rate.enjoyScreen, rate.doRateScreen, rate.thanksScreen })
			g.SetActive (false);

		WeatherPoint wp = Add<WeatherPoint> ("weatherPoint", t, 650, 150, 900);
		wp.range = 300;
		wp.weatherType = 1;
		gs.weatherPoints = new [] { wp };

		gs.missionMain = Prefab ("missionMain").AddComponent<MissionObject> ();
		gs.privatePlane = Plane<PropellerPlane> ("privatePlane", 40, 16, 1);
		gs.privatePlane.propeller = Obj ("propeller", gs.privatePlane.model, 0, 0, 2.5f).transform;
		gs.privatePlane.dustGround = Add<ParticleSystem> ("dustGround", gs.privatePlane.transform, 0, -1.5f, 0);
		// The helicopter has a minimum forward speed of 0, and its speedLimiter holds forward
		// speed between 0 and 35 and vertical speed between -12 and 12.
		Helicopter heli = gs.helicopter = Plane<Helicopter> ("helicopter", 45, 0, 0);
		heli.isVotl = true;
		heli.accelerationFoward = 4;
		heli.topRotor = Obj ("topRotor", heli.model, 0, 1.5f, 0).transform;
		heli.sideRotor = Obj ("sideRotor", heli.model, 0.3f, 1, -5).transform;
		speedLimiter limit = heli.gameObject.AddComponent<speedLimiter> ();
		limit.speedFowardMax = 35;
		limit.speedFowardMin = 0;
		limit.speedUpMax = 12;
		limit.speedUpMin = -12;
		Jetplane jet = gs.airliner = Plane<Jetplane> ("airliner", 50, 20, 2);
		jet.animObject = Gear (jet.model);
		jet.dustGroundA = Add<ParticleSystem> ("dustGroundA", jet.transform, -2, -1.5f, 0);
		jet.dustGroundB = Add<ParticleSystem> ("dustGroundB", jet.transform, 2, -1.5f, 0);
		Antonov cargo = gs.antonov = Plane<Antonov> ("antonov", 45, 18, 3);
		cargo.animObject = Gear (cargo.model);
		cargo.dustGroundA = Add<ParticleSystem> ("dustGroundA", cargo.transform, -2, -1.5f, 0);
		cargo.dustGroundB = Add<ParticleSystem> ("dustGroundB", cargo.transform, 2, -1.5f, 0);
		// The four propellers are spaced 3 apart, at x -4.5, -1.5, 1.5 and 4.5.
		cargo.propeller = new Transform[4];
		for (int i = 0; i < 4; i++)
			cargo.propeller [i] = Obj ("propeller" + (i + 1), cargo.model, i * 3 - 4.5f, 0.5f, 2).transform;
	}

	// An aircraft prefab: a Rigidbody (with gravity), a box tagged "Wheel" at the wheels, the anchors behind, ahead and
	// in the cockpit. A plane lifts off its runway against gravity only with minSpeed at 40% of maxSpeed or more; the
	// helicopter lifts off only with a minimum forward speed of 0.
	static T Plane<T> (string name, float maxSpeed, float minSpeed, int type) where T : Aircraft
	{
		GameObject g = Prefab (name);
		// The layer is set before any child exists, because Obj copies a parent's layer only when
		// it creates the child; every part made below therefore ends up on layer 8.
		g.layer = 8;
		T a = g.AddComponent<T> ();
		a.aircraftType = type;
		a.maxFowardSpeed = maxSpeed;
		a.minFowardSpeed = minSpeed;
		a.fuelTimeMax = 600;
		a.airportDetectionRange = 100;
		Rigidbody body = g.AddComponent<Rigidbody> ();
		body.constraints = RigidbodyConstraints.FreezeRotation;
		a.model = Obj ("model", g.transform).transform;
		a.shadow = Obj ("shadow", g.transform, 0, -1.4f, 0);
		a.engineFail = Hidden ("engineFail", a.model);
		Add<ParticleSystem> ("fire", a.engineFail.transform);
		a.cockpitAnchor = Obj ("cockpitAnchor", a.model, 0, 0.8f, 2).transform;
		a.landingAnchor = Obj ("landingAnchor", a.model, 0, -0.8f, 1).transform;
		// The landing anchor sits below and ahead of the model's origin, tilted 25 degrees about
		// X.
		a.landingAnchor.localRotation = Quaternion.Euler (25, 0, 0);
		a.lookAnchor = Obj ("lookAnchor", g.transform, 0, 1, 10).transform;
		a.cameraAnchor = Obj ("cameraAnchor", g.transform, 0, 5, -18).transform;
		a.wheelPos = Obj ("wheelPos", g.transform, 0, -1, 0).transform;
		a.engineSound = Add<AudioSource> ("engineSound", g.transform);
		GameObject wheels = Obj ("wheels", g.transform, 0, -1, 0);
		// The wheel box is 4 by 1 by 4 at y -1 and is a solid collider, not a trigger.
		Box (wheels, new Vector3 (4, 1, 4), "Wheel");
		return a;
	}

	// The gear animation of the airliner and the cargo plane ("Base Stack", one second long).
	static GameObject Gear (Transform model)
	{
		GameObject g = Obj ("animObject", model);
		g.AddComponent<Animation> ().clip = new AnimationClip ();
		return g;
	}

	static VPad Pad (string name, Transform parent, float x, bool turns)
	{
		VPad pad = Add<VPad> (name, parent, x, -2, 0);
		pad.uiItem = pad.gameObject.AddComponent<tk2dUIItem> ();
		pad.gameObject.AddComponent<Renderer> ().size = new Vector3 (2, 2, 0);
		pad.enableX = turns;
		pad.handle = Obj ("handle", pad.transform, 0, 0, -1).transform;
		return pad;
	}

	static gameModeScreen GameMode (Transform parent)
	{
		gameModeScreen gm = Add<gameModeScreen> ("gameMode", parent);
		Fill (gm);
		string[] kinds = { "heli", "private", "commercial", "cargo" }, modes = { "Normal", "Free", "Random" };
		// Flight time required, with rows in the order of kinds and columns in the order of modes:
		// for example, commercial Free needs 1200, while heli Normal, private Normal and private
		// Free need 0.
		int[,] required = { { 0, 300, 500 }, { 0, 0, 1000 }, { 800, 1200, 1500 }, { 2000, 2500, 3000 } };
		int[] types = { Aircraft.HELICOPTER, Aircraft.PRIVATE_PLANE, Aircraft.AIRLINER, Aircraft.ANTONOV };
		int[] modeIds = { 0, 2, 1 }; // campaign, free flight, random
		List<gameModeSelector> all = new List<gameModeSelector> ();
		for (int k = 0; k < 4; k++)
			for (int j = 0; j < 3; j++) {
				// Names join kind and mode, as in "heliNormal" or "cargoRandom", and x is 10 k + 3
				// j - 3, so heli Normal sits at -3 and cargo Random at 33.
				gameModeSelector s = Add<gameModeSelector> (kinds [k] + modes [j], gm.holder, k * 10 + j * 3 - 3, 0, 0);
				s.aircraftType = types [k];
				s.mode = modeIds [j];
				s.flightTimeRequired = required [k, j];
				// Fill must come before Nest, since it is what creates locked and requireTxt.
				Fill (s);
				Nest (s.locked, s.requireTxt);
				// Each selector is also stored in the gameModeScreen field of the same name; if no
				// public field has that name, GetField gives null and SetValue throws.
				typeof(gameModeScreen).GetField (s.name).SetValue (gm, s);
				all.Add (s);
			}
		gm.selectors = all.ToArray ();
		return gm;
	}

	static LevelSelect LevelSelect (Transform parent)
	{
		LevelSelect ls = Add<LevelSelect> ("levelSelect", parent);
		Fill (ls);
		Text ("freeFlightTxt", ls.moreFlightObject.transform, "Free Flight");
		// levelObj is a prefab rather than a child of the level select. After Fill, its texts move
		// under locked and unlocked, and all three state objects start inactive.
		LevelSelectObject o = ls.levelObj = Prefab ("levelObj").AddComponent<LevelSelectObject> ();
		Fill (o);
		Nest (o.locked, o.requirementText);
		Nest (o.unlocked, o.destinationText);
		Nest (o.unlocked, o.rewardText);
		o.locked.SetActive (false);
		o.unlocked.SetActive (false);
		o.completed.SetActive (false);
		Text ("completedTxt", o.completed.transform, "Completed");
		return ls;
	}

	// The more games page: the icon prefab, the top-left anchor, the scrolling holder and the background.
	public static MoreGamesPage MoreGames (Transform parent)
	{
		MoreGamesPage page = Add<MoreGamesPage> ("moreGames", parent);
		page.anchor = Obj ("anchor", page.transform, -4.8f, 3.2f, 0).transform;
		page.holder = Obj ("holder", page.transform, 0, 3.2f, 0);
		page.holder.AddComponent<tk2dCameraAnchor> ();
		page.bg = Add<tk2dSprite> ("bg", page.transform, 0, 0, 1);
		page.advertIcon = Prefab ("advertIcon").AddComponent<AdvertDisplay> ();
		return page;
	}

	// The house advert banner (DynamicAds) on an object named "ads".
	public static DynamicAds DynamicAd (Transform parent)
	{
		DynamicAds ads = Add<DynamicAds> ("ads", parent, 0, -2.8f, 0);
		ads.slotId = "DynamicAdvert";
		return ads;
	}

	static tk2dCamera UICamera (Transform parent)
	{
		tk2dCamera cam = Add<tk2dCamera> ("UICam", parent);
		// The orthographic Camera shares its object with the tk2dCamera, and the tk2dUIManager on
		// that object uses it as its UI camera.
		Camera c = cam.gameObject.AddComponent<Camera> ();
		c.orthographic = true;
		cam.gameObject.AddComponent<tk2dUIManager> ().uiCamera = c;
		return cam;
	}

	// stubs/adverts.xml, the stand-in for the maker's advert server, found from the repository root.
	public static string AdvertsUrl ()
	{
		string dir = AppContext.BaseDirectory;
		// Climbs one folder at a time from the base directory. The trailing separator is trimmed
		// first so that GetDirectoryName drops the last folder rather than only the separator.
		while (dir != null && !Directory.Exists (Path.Combine (dir, "stubs")))
			dir = Path.GetDirectoryName (dir.TrimEnd (Path.DirectorySeparatorChar));
		// Past the root, GetDirectoryName gives null, which ends the loop; the path then falls
		// back to stubs/adverts.xml under the current directory.
		return Path.Combine (dir ?? ".", "stubs", "adverts.xml");
	}

	// Gives each unset public field of c that a scene fills with one of its parts a new child named after it.
	public static void Fill (Component c)
	{
		// Only fields of exactly these types get that component on their new child. GameObject and
		// Transform fields get a bare child, and fields of any other type are left alone.
		Type[] parts = { typeof(tk2dTextMesh), typeof(tk2dSprite), typeof(AudioSource), typeof(ParticleSystem), typeof(ParticleEmitter) };
		foreach (FieldInfo f in c.GetType ().GetFields ()) {
			// GetFields returns only public fields. Static fields and fields already set are
			// skipped, so a caller can preset a field to keep it.
			if (f.IsStatic || f.GetValue (c) != null)
				continue;
			if (f.FieldType == typeof(GameObject))
				f.SetValue (c, Obj (f.Name, c.transform));
			else if (f.FieldType == typeof(Transform))
				f.SetValue (c, Obj (f.Name, c.transform).transform);
			else if (Array.IndexOf (parts, f.FieldType) >= 0)
				f.SetValue (c, Obj (f.Name, c.transform).AddComponent (f.FieldType));
		}
	}

	public static GameObject Obj (string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject (name);
		if (parent != null) {
			g.transform.parent = parent;
			// The layer is copied only here, at creation, so later changes to a parent's layer do
			// not reach children made before.
			g.layer = parent.gameObject.layer;
		}
		// This is set after parenting, so x, y and z are relative to the parent, or world
		// coordinates when there is no parent.
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	public static T Add<T> (string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Obj (name, parent, x, y, z).AddComponent<T> ();
	}

	static GameObject Hidden (string name, Transform parent)
	{
		GameObject g = Obj (name, parent);
		g.SetActive (false);
		return g;
	}

	static tk2dTextMesh Text (string name, Transform parent, string text)
	{
		tk2dTextMesh t = Add<tk2dTextMesh> (name, parent);
		t.text = text;
		return t;
	}

	static void Nest (GameObject parent, Component child)
	{
		child.transform.parent = parent.transform;
	}

	// An object kept only to be instantiated.
	public static GameObject Prefab (string name)
	{
		GameObject g = Obj (name);
		g.isPrefab = true;
		return g;
	}

	static void Box (GameObject g, Vector3 size, string tag, bool trigger = false)
	{
		BoxCollider b = g.AddComponent<BoxCollider> ();
		b.size = size;
		b.isTrigger = trigger;
		g.tag = tag;
	}
}

// The in-house advert demo scene: "demo" with its MoreGamesPage and DynamicAds, InHouseAds, and ResetExplosion
// replaying the particle system of the object named "Explosion".
public static class DemoScene
{
	public static void Build ()
	{
		Engine.Reset ();
		GameScene.Add<InHouseAds> ("InHouseAds").url = GameScene.AdvertsUrl ();
		demo d = GameScene.Add<demo> ("demo");
		d.moreGames = GameScene.MoreGames (d.transform);
		d.dynamicAds = GameScene.DynamicAd (d.transform);
		GameScene.Add<ResetExplosion> ("ResetExplosion");
		GameScene.Add<ParticleSystem> ("Explosion").loop = false;
		Engine.Load ();
	}
}
