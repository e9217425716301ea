/*
 * Once at start, builds a chain of approach waypoints for an airport. The land, drop, align and
 * pos points step out along the spawn transform's forward axis and upward, each leg scaled by the
 * spawn-to-anchor distance. Each point is then raised by its own height offset.
 */
using UnityEngine;

public class AirportData : MonoBehaviour {

	public Transform spawnPos;
	public Transform anchor;
	public string locationName;
	
	public int difficulty;
	public int airportID;
	
	public Vector3 land;
	public Vector3 drop;
	public Vector3 align;
	public Vector3 pos;
	
	public float landAdded;
	public float dropAdded;
	public float alignAdded;
	public float posAdded;
	
	public float posDistance = 10;
	
	void Start () {
		gameObject.isStatic = true;
		Vector3 dist = (spawnPos.position -anchor.position);
		float d = dist.magnitude;
		if (d> 0) {
			// Worked example with d = 10 and the default posDistance: land is 20 ahead of spawn,
			// drop is 50 further on and 7.5 up, align is 70 further and 40 up, and pos is 100
			// further.
			land = spawnPos.position +(spawnPos.forward*d*2);
			drop = land + (spawnPos.forward*d*5)+(Vector3.up*(d*0.75f));
			align = drop + (spawnPos.forward*d*7)+(Vector3.up*d*4);
			pos = align + (spawnPos.forward*d*posDistance);
			
			land.y+= landAdded;
			drop.y+= dropAdded;
			align.y+= alignAdded;
			pos.y+= posAdded;
		} else {
			// When spawn and anchor coincide, the points collapse into a vertical stack, with
			// drop, align and pos all 20 above spawn.
			land = spawnPos.position;
			drop = land + (Vector3.up *20);
			pos = align = drop;
			
		}
	}
	
	void OnDrawGizmos () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
