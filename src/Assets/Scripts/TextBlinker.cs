/*
 * Fades the text mesh's alpha along a sine wave. The wave advances by a fixed step per frame, so
 * blink speed follows the frame rate.
 */
using UnityEngine;

public class TextBlinker : MonoBehaviour {
	tk2dTextMesh txt;
	float sin=0;
	Color initColor;
	Color endColor;
	
	float speed=.1f;
	// Use this for initialization
	void Start () {
		txt=GetComponent<tk2dTextMesh>(); 
		initColor=endColor=txt.color;
		endColor.a=0;
	}
	
	void Update () {
		sin+=speed;
		// Color.Lerp clamps t, so the negative half of each sine cycle stays at the starting
		// colour.
		txt.color=Color.Lerp(initColor,endColor,Mathf.Sin(sin));
	}
}
