/*
 * Local weather zone. init decides by chance whether the zone is active. Update then checks every
 * five seconds whether the aircraft is within range, ignoring height. It switches to this zone's
 * weather on entry and back to the mission's weather on leaving.
 */
using UnityEngine;

public class WeatherPoint : MonoBehaviour {
	public int weatherType=Weather.RAIN;
	
	public float chance=1;
	public float range=100;
	
	float delay;
	
	bool currentActive;

	// Use this for initialization
	void Start () {
	}
	
	public void init(){
		// A chance of 0 never enables the zone; 0.3 enables about three zones in ten.
		enabled=Random.value<chance;
		// A random start delay of up to 5 seconds staggers the zones' checks.
		delay=Random.value*5;
		currentActive=false;
	}
	
	void OnDrawGizmosSelected(){
		Gizmos.color=Color.blue;
		Gizmos.DrawWireSphere(transform.position,range);
	}
	
	// Update is called once per frame
	void Update () {
		if(delay<=0){
			Vector3 dif=(transform.position-Main.instance.activeMission.aircraft.transform.position);
			dif.y=0;
			if(dif.magnitude<=range){
				Main.instance.weather.initWeather(weatherType);
				currentActive=true;
			}else{
				// Weather is restored only on leaving a zone this point activated, and only if the
				// mission's own weather differs.
				if(currentActive){
					if(Main.instance.activeMission.weather==weatherType){
					
					}else{
						Main.instance.weather.initWeather(Main.instance.activeMission.weather);
					}
					currentActive=false;
				}
			}
			delay=5;
		}else{
			delay-=Time.deltaTime;
		}
	}
}
