using UnityEngine;

public class LevelEndHide : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Any collider entering plays the announcement and hides this object.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		Main.instance.soundHandler.playAudio(Main.instance.soundHandler.announcement, Vector3.zero);
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		int st = Main.instance.activeMission.aircraft.state;
		// Also hides once the aircraft leaves NORMAL state.
		if (st != Aircraft.NORMAL) {
			gameObject.SetActive(false);
		}
	}
}
