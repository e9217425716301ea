using UnityEngine;

/// <summary>
/// Holds the two virtual pads; the game screen force-resets both when it opens.
/// </summary>
public class GamePad : MonoBehaviour {

	public VPad leftPad;
	public VPad rightPad;
	
	void Start () {
	
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
