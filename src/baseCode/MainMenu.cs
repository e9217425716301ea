/*
 * Main-menu screen that shows and toggles the music and sound-effect volumes on the shared
 * SoundHandler, treating each as either 0 or 1. Each toggle flips the value and reapplies it to
 * the audio sources.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	public tk2dTextMesh musicText, sfxText;
	
	public DynamicAds ads;
	
	private bool first = true;
	
	void Start () {
		updateMusicDisplay();
		updateSfxDisplay();
	}
	
	/// <summary>
	/// The first opening skips the ad refresh; every later opening reloads the advert.
	/// </summary>
	public void init(){
		if(first)
			first = false;
		else{
			ads.refreshAdvert();
		}
		gameObject.SetActive(true);
	}
	
	void updateMusicDisplay(){
		if(Main.instance.soundHandler.musicVol==1)
			musicText.text = "Music: ON";
		else
			musicText.text = "Music: OFF";

		Main.instance.soundHandler.musicSource.volume = Main.instance.soundHandler.musicVol;
	}
	void updateSfxDisplay(){
		if(Main.instance.soundHandler.sfxVol==1)
			sfxText.text = "SFX: ON";
		else
			sfxText.text = "SFX: OFF";
		// Only the three ambient sources are set here; engine volume is read from sfxVol each
		// frame elsewhere.
		Main.instance.soundHandler.hiWind.volume = 
			Main.instance.soundHandler.lowWind.volume = 
			Main.instance.soundHandler.ocean.volume = Main.instance.soundHandler.sfxVol;
	}
	
	void toggleMusic(){
		if(Main.instance.soundHandler.musicVol==0)
			Main.instance.soundHandler.musicVol = 1;
		else
			Main.instance.soundHandler.musicVol = 0;
		
		updateMusicDisplay();
	}
	
	void toggleSfx(){
		if(Main.instance.soundHandler.sfxVol==0)
			Main.instance.soundHandler.sfxVol = 1;
		else
			Main.instance.soundHandler.sfxVol = 0;
		
		updateSfxDisplay();
	}
	
	void Update(){
	}
	
}
