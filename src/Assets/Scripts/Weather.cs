/*
 * Switches between rain, snow and sand particle effects. While any weather is on, it keeps the
 * effect object 10 units ahead of the game camera. Sand additionally sets the active mission's
 * forceShake to 1 every frame.
 */
using UnityEngine;

public class Weather : MonoBehaviour {

	public const int CLEAR=0;
	public const int RAIN=1;
	public const int SNOW=2;
	public const int SAND=3;
	
	bool weatherEnabled=false;

	public ParticleEmitter rain;
	public ParticleEmitter snow;
	public ParticleSystem sand;
	
	bool forceShake;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void resetWeather(){
		rain.emit=false;
		snow.emit=false;
		sand.enableEmission=false;
		
		weatherEnabled=true;
		
		forceShake=false;
	}
	
	public void initWeather(int weatherMode){
		// The reset turns every emitter off, so only the chosen effect emits. An unlisted mode
		// leaves weather enabled with nothing emitting.
		resetWeather();
		switch(weatherMode){
			case RAIN:
				rain.emit=true;
			break;
			case SNOW:
				snow.emit=true;
			break;
			case SAND:
				sand.enableEmission=true;
			
				forceShake=true;
			break;
			case CLEAR:
				weatherEnabled=false;
			break;
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		if(weatherEnabled){
			transform.position=Main.instance.gameCam.transform.position+(Main.instance.gameCam.transform.forward)*10;
			
			if(forceShake){
				Main.instance.activeMission.forceShake=1;
			}
		}
	}
}
