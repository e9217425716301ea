using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The example host: builds the game scene (the demo scene with the argument "demo"), runs its first frame, then
// runs one typed command a line from standard input until "quit" or the end of input. The player's input commands
// (tap, pad, key, click) run one frame after their action, touch runs its three frames; wait runs its seconds.
public static class Program
{
	public static void Main (string[] args)
	{
		Start (args.Length > 0 && args [0] == "demo");
		string line;
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			try {
				Run (line);
			} catch (Exception e) {
				Engine.Log ("error: " + e.Message);
			}
		}
	}

	// Builds the scene and runs its first frame, as Unity does once a scene is loaded.
	public static void Start (bool demo)
	{
		if (demo)
			DemoScene.Build ();
		else
			GameScene.Build ();
		Engine.Step ();
	}

	public static void Run (string line)
	{
		string[] w = line.Trim ().Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w [0] == "quit")
			return;
		string rest = line.Trim ().Substring (w [0].Length).Trim ();
		switch (w [0]) {
		case "tap":
			GameObject target = Find (w [1], w.Length > 3 ? int.Parse (w [3]) : 1);
			if (target == null)
				return;
			target.SendMessage (w [2]);
			break;
		case "pad":
			GameObject padObject = Find (w [1] + "Pad", 1);
			if (padObject == null)
				return;
			VPad pad = padObject.GetComponent<VPad> ();
			if (w [2] == "up") {
				pad.uiItem.Release ();
			} else {
				Bounds b = pad.renderer.bounds;
				pad.uiItem.Press (new Vector2 (b.center.x + F (w [2]) * b.size.x / 2, b.center.y + F (w [3]) * b.size.y / 2));
			}
			break;
		case "touch":
			Vector2 centre = new Vector2 (Screen.width / 2f, Screen.height / 2f), delta = new Vector2 (F (w [1]), F (w [2]));
			Finger (centre, Vector2.zero, TouchPhase.Began);
			Finger (centre + delta, delta, TouchPhase.Moved);
			Finger (centre + delta, Vector2.zero, TouchPhase.Ended);
			return;
		case "key":
			Input.keys.Add ((KeyCode)Enum.Parse (typeof(KeyCode), w [1], true));
			break;
		case "click":
			GUI.click = rest;
			break;
		case "wait":
			Engine.Run (F (w [1]));
			return;
		case "show":
			if (rest == "") {
				foreach (GameObject root in Engine.Roots ())
					Show (root, 0);
			} else {
				GameObject shown = Find (rest, 1);
				if (shown != null)
					Show (shown, 0);
			}
			foreach (string label in GUI.labels)
				Engine.Log (label.Replace ("\n", "\\n"));
			return;
		default:
			Engine.Log ("unknown command: " + line);
			return;
		}
		Engine.Step ();
	}

	// The n-th (from 1) active object of that name, in hierarchy order.
	public static GameObject Find (string name, int n)
	{
		List<GameObject> found = new List<GameObject> ();
		foreach (GameObject root in Engine.Roots ())
			Collect (root.transform, name, found);
		if (n >= 1 && n <= found.Count)
			return found [n - 1];
		Engine.Log ("no active object " + name + (n > 1 ? " #" + n : ""));
		return null;
	}

	static void Collect (Transform t, string name, List<GameObject> found)
	{
		if (!t.gameObject.activeSelf)
			return;
		if (t.gameObject.name == name)
			found.Add (t.gameObject);
		for (int i = 0; i < t.childCount; i++)
			Collect (t.GetChild (i), name, found);
	}

	static void Show (GameObject g, int depth)
	{
		if (!g.activeSelf)
			return;
		tk2dTextMesh text = g.GetComponent<tk2dTextMesh> ();
		ParticleSystem system = g.GetComponent<ParticleSystem> ();
		ParticleEmitter emitter = g.GetComponent<ParticleEmitter> ();
		bool particles = system != null && system.isPlaying && system.enableEmission || emitter != null && emitter.emit;
		Engine.Log (new string (' ', depth * 2) + g.name + (text != null ? ": " + text.text.Replace ("\n", "\\n") : "") + (particles ? " [particles on]" : ""));
		for (int i = 0; i < g.transform.childCount; i++)
			Show (g.transform.GetChild (i).gameObject, depth + 1);
	}

	static void Finger (Vector2 position, Vector2 delta, TouchPhase phase)
	{
		Input.touchList.Add (new Touch { fingerId = 0, position = position, deltaPosition = delta, phase = phase });
		Engine.Step ();
		Input.touchList.Clear ();
	}

	static float F (string s)
	{
		return float.Parse (s, CultureInfo.InvariantCulture);
	}
}
