using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Starts the example's scenes, plays typed commands through the example's own host and keeps what is printed.
public class Play
{
	/// <summary>
	/// Tests in this assembly run one at a time because Engine.Log, PlayerPrefs.path, Main.instance
	/// and the AdColony flag are shared statics that each test resets.
	/// </summary>
	protected List<string> log = new List<string> ();
	protected Main main { get { return Main.instance; } }
	protected Aircraft aircraft { get { return main.activeMission.aircraft; } }
	protected Hud hud { get { return main.gameScreen.HUD; } }

	public Play ()
	{
		// Each test saves to its own temp file, so progress saved by one test never leaks into
		// another.
		PlayerPrefs.path = Path.Combine (Path.GetTempPath (), "flightgame-" + Guid.NewGuid () + ".txt");
		AVAndroidInterface.AdColony.available = false;
		// A fixed seed makes random missions repeat, so their order and airports are the same on
		// every run.
		UnityEngine.Random.seed = 3;
		Engine.Log = log.Add;
	}

	protected void Start (params string[] savedPrefs)
	{
		// Lines are written as key=value before the game reads them; no arguments give an empty
		// save.
		File.WriteAllLines (PlayerPrefs.path, savedPrefs);
		Program.Start (false);
	}

	protected void Do (params string[] lines)
	{
		foreach (string line in lines)
			Program.Run (line);
	}

	// Starts campaign mission n of a game mode selector, with all modes unlocked.
	protected void Fly (string selector, int n = 1)
	{
		Start ("flightTime=100000");
		Do ("tap Main initGameMode", "tap " + selector + " selected", "tap levelObj(Clone) startMission " + n);
	}

	protected bool WaitFor (Func<bool> done, float seconds)
	{
		// Advances in 0.1 s steps and checks before each step, so a condition that is already true
		// costs no time; 0.3 s allows about 3 steps.
		for (float t = 0; t < seconds && !done (); t += 0.1f)
			Engine.Run (0.1f);
		return done ();
	}

	// Lifts the aircraft from its spawn runway to 30 m above an airport's runway, heading along it, throttle and nose down.
	protected void OverRunway (AirportData airport)
	{
		Do ("pad right 0 -1", "pad left 0 -1");
		// Puts the aircraft 60 units down the runway from its spawn point and 30 units up.
		aircraft.transform.position = airport.spawnPos.position + airport.spawnPos.forward * 60 + Vector3.up * 30;
		aircraft.transform.rotation = airport.spawnPos.rotation;
		Do ("wait 0.1");
	}

	protected void TakeOff ()
	{
		Do ("pad right 0 1", "pad left 0 1");
		// Height 70 is taken as clear of the runway.
		Assert.True (WaitFor (() => !aircraft.isLanded && aircraft.transform.position.y > 70, 60));
	}

	// What show prints for the first active object of that name.
	protected List<string> Shown (string name)
	{
		// Clearing first leaves only what this one show command printed.
		log.Clear ();
		Do ("show " + name);
		return log.ToList ();
	}

	protected T[] Children<T> (Transform parent) where T : Component
	{
		// Only direct children are searched, in child order; children without T are skipped.
		return Enumerable.Range (0, parent.childCount).Select (i => parent.GetChild (i).GetComponent<T> ()).Where (c => c != null).ToArray ();
	}
}
