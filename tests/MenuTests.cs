/*
 * Checks the menus and adverts from a fresh start: reading the advert list, the main menu, saved
 * progress, the sound toggles, the game mode and level select screens, random mission generation,
 * the more games page, the banner and the demo scene. Most facts start the scene with saved prefs
 * given as name=value, tap through the menus with the host's commands and assert on the main
 * object's screens and on the log, where the market and ad calls print what a device would do.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void InHouseAdsReadsTheAdvertFileIntoAdvertData ()
	{
		// After a reset only an InHouseAds object exists; it is pointed at the example advert list
		// and read with a direct call.
		Engine.Reset ();
		InHouseAds ads = new GameObject ("InHouseAds").AddComponent<InHouseAds> ();
		Engine.Load ();
		ads.url = GameScene.AdvertsUrl ();
		// a device whose locale writes decimals with a comma
		CultureInfo culture = CultureInfo.CurrentCulture;
		// fr-FR writes 0.9 as "0,9", so a parse that followed the current culture would read the
		// coordinates wrong; the culture is put back in finally so later facts are unaffected.
		CultureInfo.CurrentCulture = new CultureInfo ("fr-FR");
		try {
			ads.GetXMLFromServer ();
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
		Assert.True (ads.ready);
		// Six adverts in all; the icon slot keeps file order, compared by the text after the last
		// dot of each link, the third is HD, the first updates every 30, and the banner advert
		// sits at y 0.9.
		Assert.Equal (6, ads.adverts.Count);
		AdvertData[] icons = ads.getAdverts ("IconAdvert").ToArray ();
		Assert.Equal (new [] { "skydiver", "truckpark", "boatrace" }, icons.Select (a => a.adURL.Split ('.').Last ()));
		Assert.True (icons [2].hd);
		Assert.Equal (30, icons [0].updateTime);
		Assert.Equal (0.9f, ads.getAdverts ("DynamicAdvert") [0].y);
	}

	[Fact]
	public void WithoutTheAdvertListMoreGamesOpensTheMarketSearch ()
	{
		GameScene.Build ();
		// The url is swapped before the first frame, so reading fails, ready stays false and the
		// failure is logged; More Games then opens the publisher's market search and keeps its
		// page hidden.
		InHouseAds.instance.url = "no-such-adverts.xml";
		Engine.Step ();
		Assert.False (InHouseAds.instance.ready);
		Assert.Contains (log, l => l.StartsWith ("House adverts not read"));
		Do ("tap Main initMoreGames");
		Assert.Contains ("Opened URL: market://search?q=pub:Example Games", log);
		Assert.False (main.moreGames.gameObject.activeSelf);
	}

	[Fact]
	public void GameStartsOnTheMainMenuWithMenuMusic ()
	{
		Start ();
		// At start only the main menu is up, menu music plays, the adverts are ready and the AdMob
		// banner is shown.
		Assert.True (main.mainMenu.gameObject.activeInHierarchy);
		Assert.False (main.gameMode.gameObject.activeSelf || main.levelSelect.gameObject.activeSelf || main.gameScreen.gameObject.activeSelf);
		Assert.Equal (main.soundHandler.menuMusic, main.soundHandler.musicSource.clip);
		Assert.True (main.soundHandler.musicSource.isPlaying);
		Assert.True (InHouseAds.instance.ready);
		Assert.Contains ("AdMob: banner shown", log);
	}

	[Fact]
	public void SavedProgressIsReadAtStart ()
	{
		// Each saved pref must land in the main field at the same position of the second array.
		Start ("flightTime=950", "heliCompleted=3", "privateCompleted=2", "airlinerCompleted=1", "cargoCompleted=4", "cargoAdsCounter=6");
		Assert.Equal (new [] { 950, 3, 2, 1, 4, 6 }, new [] { main.flightTime, main.heliCompleted, main.privateCompleted, main.airlinerCompleted, main.cargoCompleted, main.cargoAdsCounter });
	}

	[Fact]
	public void MenuTogglesMusicAndSoundEffects ()
	{
		Start ();
		SoundHandler sound = main.soundHandler;
		// Both toggles off must zero the music, both winds and the ocean; toggling back sets all
		// four to 1.
		Do ("tap mainMenu toggleMusic", "tap mainMenu toggleSfx");
		Assert.Equal ("Music: OFF", main.mainMenu.musicText.text);
		Assert.Equal ("SFX: OFF", main.mainMenu.sfxText.text);
		Assert.Equal (new float[] { 0, 0, 0, 0 }, new [] { sound.musicSource.volume, sound.lowWind.volume, sound.hiWind.volume, sound.ocean.volume });
		Do ("tap mainMenu toggleMusic", "tap mainMenu toggleSfx");
		Assert.Equal ("Music: ON", main.mainMenu.musicText.text);
		Assert.Equal ("SFX: ON", main.mainMenu.sfxText.text);
		Assert.Equal (new float[] { 1, 1, 1, 1 }, new [] { sound.musicSource.volume, sound.lowWind.volume, sound.hiWind.volume, sound.ocean.volume });
	}

	[Fact]
	public void GameModeScreenLocksSelectorsByFlightTimeAndPages ()
	{
		Start ("flightTime=300");
		// With 300 flight time, heliFree needs exactly 300 and is unlocked with a white icon,
		// while heliRandom needs 500 and shows locked, black and with its requirement.
		Do ("tap Main initGameModeAds");
		Assert.Contains ("AdMob: interstitial shown", log);
		Assert.Equal ("300 Flight Time", main.gameMode.flightPointText.text);
		gameModeSelector free = main.gameMode.heliFree, random = main.gameMode.heliRandom;
		Assert.Equal (300, free.flightTimeRequired);
		Assert.True (free.unlocked.activeSelf && !free.locked.activeSelf);
		Assert.Equal (Color.white, free.icon.color);
		Assert.True (random.locked.activeSelf && !random.unlocked.activeSelf);
		Assert.Equal (Color.black, random.icon.color);
		Assert.Equal ("Require\n500 Flight Time", random.requireTxt.text);

		// prevPage on the first page keeps the back button hidden; four nextPage taps reach the
		// last page, where only back shows, and after three seconds the holder rests at x -30.
		Do ("tap gameMode prevPage");
		Assert.False (main.gameMode.prevBut.activeSelf);
		Do ("tap gameMode nextPage", "tap gameMode nextPage", "tap gameMode nextPage", "tap gameMode nextPage", "wait 3");
		Assert.True (main.gameMode.prevBut.activeSelf);
		Assert.False (main.gameMode.nextBut.activeSelf);
		Assert.Equal (-30, main.gameMode.holder.position.x, 0);
	}

	[Fact]
	public void ChoosingAModeOpensTheLevelSelectOrFreeFlight ()
	{
		Start ();
		// With no saved prefs the random helicopter keeps the game mode screen open; the private
		// campaign opens level select, and private free flight starts a propeller plane at once.
		Do ("tap Main initGameMode", "tap heliRandom selected");
		Assert.True (main.gameMode.gameObject.activeSelf);
		Assert.False (main.levelSelect.gameObject.activeSelf);
		Do ("tap privateNormal selected");
		Assert.Equal ("Private Plane: Campaign", main.levelSelect.gameModeTxt.text);
		Assert.True (main.levelSelect.gameObject.activeSelf);
		Do ("tap Main initGameMode", "tap privateFree selected");
		Assert.True (main.gameScreen.gameObject.activeSelf);
		Assert.Equal ("Free Flight", main.activeMission.missionDesc);
		Assert.IsType<PropellerPlane> (aircraft);
	}

	[Fact]
	public void CampaignTilesAddUpRequirementsAndStartOnlyWhenUnlocked ()
	{
		Start ("flightTime=60", "privateCompleted=2");
		Do ("tap Main initGameMode", "tap privateNormal selected");
		// Each of the 15 tiles must require the sum of the rewards of the tiles before it; with
		// two done and 60 flight time, the third requires exactly 60 and is unlocked.
		LevelSelectObject[] tiles = Children<LevelSelectObject> (main.levelSelect.holder);
		Assert.Equal (15, tiles.Length);
		int sum = 0;
		foreach (LevelSelectObject tile in tiles) {
			Assert.Equal (sum, tile.mission.flightRequirement);
			sum += tile.mission.flightReward;
		}
		Assert.Equal (new [] { true, true, false }, tiles.Take (3).Select (t => t.completed.activeSelf));
		Assert.Equal (60, tiles [2].mission.flightRequirement);
		Assert.True (tiles [2].unlocked.activeSelf);
		Assert.StartsWith ("From:\nPine Point", tiles [1].destinationText.text);
		Assert.Equal ("Rewards:\n40 Flight Time", tiles [1].rewardText.text);
		Assert.Equal ("Required:\n" + tiles [3].mission.flightRequirement + " Flight Time", tiles [3].requirementText.text);

		// Paging away and back keeps the tiles; the fourth tile must not start, while the third
		// does and sets levelSelected to its index, 2.
		Do ("tap levelSelect nextPage", "tap levelSelect prevPage", "tap levelObj(Clone) startMission 4");
		Assert.True (main.levelSelect.gameObject.activeSelf);
		Do ("tap levelObj(Clone) startMission 3");
		Assert.True (main.gameScreen.gameObject.activeSelf);
		Assert.Equal (2, main.levelSelect.levelSelected);
		Assert.Equal (main.privatePlaneMissions [2].targetAirportID, main.activeMission.targetAirport.airportID);
	}

	[Fact]
	public void RandomListIsSortedAndFollowsModeAndAircraftChanges ()
	{
		Start ("flightTime=100000");
		Do ("tap Main initGameMode", "tap privateRandom selected");
		Assert.Equal ("Private Plane: Random", main.levelSelect.gameModeTxt.text);
		// Tiles are sorted by their shown number and rewards must rise with it; the last requires
		// its reward times 2.5, truncated, plus 1000, so a reward of 100 would need 1250.
		LevelSelectObject[] tiles = Children<LevelSelectObject> (main.levelSelect.holder).OrderBy (t => int.Parse (t.numText.text)).ToArray ();
		Assert.Equal (15, tiles.Length);
		int[] rewards = tiles.Select (t => t.mission.flightReward).ToArray ();
		Assert.Equal (rewards.OrderBy (r => r), rewards);
		Assert.Equal ((int)(rewards [14] * 2.5f) + 1000, tiles [14].mission.flightRequirement);
		Assert.All (tiles, t => Assert.Equal (main.gameScreen.privatePlane, t.mission.mainAircraft));

		// changeAircraft switches to the airliner's random list, changeMode to its campaign, whose
		// tiles must hold the jet plane missions in order, and freeFlight starts a Jetplane free
		// flight.
		Do ("tap levelSelect changeAircraft");
		Assert.Equal ("Commercial Plane: Random", main.levelSelect.gameModeTxt.text);
		Assert.All (Children<LevelSelectObject> (main.levelSelect.holder), t => Assert.Equal (main.gameScreen.airliner, t.mission.mainAircraft));
		Do ("tap levelSelect changeMode");
		Assert.Equal ("Commercial Plane: Campaign", main.levelSelect.gameModeTxt.text);
		Assert.Equal (main.jetplaneMissions, Children<LevelSelectObject> (main.levelSelect.holder).Select (t => t.mission));
		Do ("tap levelSelect freeFlight");
		Assert.IsType<Jetplane> (aircraft);
		Assert.True (main.activeMission.freeFlight);

		Do ("tap Main initGameMode", "tap privateRandom selected");
		tiles = Children<LevelSelectObject> (main.levelSelect.holder);
		// Starts the tile numbered 1 by its place among the active tiles, finishes it, and
		// nextLevel must pick the tile numbered 2.
		Do ("tap levelObj(Clone) startMission " + (Array.FindIndex (tiles, t => t.numText.text == "1") + 1));
		main.gameScreen.setupSuccessScreen ();
		Do ("tap Main nextLevel");
		Assert.Equal (1, main.levelSelect.levelSelected);
		Assert.Equal (tiles.Single (t => t.numText.text == "2").mission.missionDesc, main.activeMission.missionDesc);
	}

	[Fact]
	public void RandomMissionsStayWithinTheAircraftsRange ()
	{
		Start ();
		// The fifth airport is moved by -6000 on x; over 40 tries helicopter missions never use it
		// or pair an airport with itself, while private plane missions must reach it at least
		// once.
		AirportData far = main.airportList [4];
		far.transform.position += new Vector3 (-6000, 0, 0);
		bool privateReachesFar = false;
		for (int i = 0; i < 40; i++) {
			MissionObject heli = main.gameScreen.generateRandomMission (Aircraft.HELICOPTER);
			Assert.NotEqual (heli.spawnAirport, heli.targetAirport);
			Assert.NotEqual (far, heli.targetAirport);
			Assert.NotEqual (far, heli.spawnAirport);
			MissionObject plane = main.gameScreen.generateRandomMission (Aircraft.PRIVATE_PLANE);
			privateReachesFar |= plane.targetAirport == far || plane.spawnAirport == far;
		}
		Assert.True (privateReachesFar);
	}

	[Fact]
	public void MoreGamesPageLaysOutScrollsAndOpensAdverts ()
	{
		Start ();
		Do ("tap Main initMoreGames", "wait 0.1");
		Transform holder = main.moreGames.holder.transform;
		AdvertDisplay[] icons = Children<AdvertDisplay> (holder);
		// Icons go two per row, 4 apart, with rows 3 apart; three icons make ceil(1.5) = 2 rows, 2
		// * 3 + 1 = 7, so top is 7 minus bottom.
		Assert.Equal (new [] { new Vector3 (-2, -2, -1), new Vector3 (2, -2, -1), new Vector3 (-2, -5, -1) }, icons.Select (i => i.transform.localPosition));
		float bottom = holder.position.y, top = bottom + (Mathf.CeilToInt (icons.Length / 2f) * 3 + 1) - bottom * 2;
		// A drag of 25 moves the holder by 25 times the frame's delta time; drags of 5000 either
		// way must stop at top and bottom.
		Do ("touch 0 25");
		Assert.Equal (bottom + 25 * Time.deltaTime, holder.position.y, 3);
		Do ("touch 0 5000");
		Assert.Equal (top, holder.position.y, 3);
		Do ("touch 0 -5000");
		Assert.Equal (bottom, holder.position.y, 3);
		// A press right after a drag must open nothing; after a touch that does not move, the
		// second icon opens truckpark with its slot, and Escape closes the page.
		Do ("tap advertIcon(Clone) AdvertPressed 2");
		Assert.DoesNotContain (log, l => l.StartsWith ("Market opened"));
		Do ("touch 0 0", "tap advertIcon(Clone) AdvertPressed 2");
		Assert.Contains ("Market opened: market://details?id=com.example.truckpark referral: piggybankmania slot: IconAdvert", log);
		Do ("key Escape");
		Assert.False (main.moreGames.gameObject.activeSelf);
	}

	[Fact]
	public void BannerShowsAnAdvertRefreshesOnTheMenuAndOpensItsLink ()
	{
		Start ();
		// The banner's first advert is trainsim and a press opens it with its slot; leaving the
		// menu hides the banner, and coming back shows the next advert, busdriver.
		Do ("wait 0.1", "tap ads AdvertPressed");
		Assert.Contains ("House advert shown: market://details?id=com.example.trainsim", log);
		Assert.Contains ("Market opened: market://details?id=com.example.trainsim referral: piggybankmania slot: DynamicAdvert", log);
		Do ("tap Main initGameMode");
		Assert.False (main.adverts.activeSelf);
		Do ("tap Main initMainMenu");
		Assert.True (main.adverts.activeSelf);
		Assert.Contains ("House advert shown: market://details?id=com.example.busdriver", log);
	}

	[Fact]
	public void DemoSceneShowsReadyRefreshesAdvertsAndReplaysTheExplosion ()
	{
		Program.Start (true);
		Do ("wait 1");
		// The demo label reports readiness and six adverts; the Refresh Advert button and the
		// Space key must each show one advert.
		Assert.Equal ("READY: True\nads: 6", GUI.labels [0]);
		log.Clear ();
		Do ("click Refresh Advert", "key Space");
		Assert.Equal (2, log.Count (l => l.StartsWith ("House advert shown")));
		// The more games screen must build three icons, and the explosion must show its particles
		// on after a second.
		Do ("tap demo moreGamesScreen", "wait 0.1");
		Assert.Equal (3, Children<AdvertDisplay> (GameObject.Find ("holder").transform).Length);
		Assert.Contains ("Explosion", Shown ("Explosion"));
		Do ("wait 1");
		Assert.Contains ("Explosion [particles on]", Shown ("Explosion"));
	}
}
