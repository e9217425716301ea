/*
 * Sea tile that wraps around the camera. When the camera is more than 1.5 tile sizes away on an
 * axis, the tile jumps three sizes, keeping the 3x3 grid centred.
 */
using UnityEngine;

public class Paralax : MonoBehaviour {
	public static float size = 2000.0f;
	static float size15 = 3000.0f;
	static float size3 = 6000.0f;
	
	void Start () {
		
	}
	
	void Update () {
		Vector3 cameraPos = Main.instance.gameCam.transform.position;
		Vector3 myPos = transform.position;
		
		if(cameraPos.x>myPos.x+size15)
			myPos.x+=size3;
		else if(cameraPos.x<myPos.x-size15)
			myPos.x-=size3;
		else if(cameraPos.z>myPos.z+size15)
			myPos.z+=size3;
		else if(cameraPos.z<myPos.z-size15)
			myPos.z-=size3;
		
		transform.position = myPos;
	}
}
