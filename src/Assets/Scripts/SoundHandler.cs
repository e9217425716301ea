/*
 * Central store for the game's audio clips and music source. It provides helpers to switch music,
 * play one-shot sounds at a position, and attach a configured AudioSource to an object.
 */
using UnityEngine;

public class SoundHandler : MonoBehaviour {

	public AudioSource lowWind;
	public AudioSource hiWind;
	public AudioSource ocean;
	
	public AudioClip engineExplode;
	public AudioClip aircraftExplode;
	public AudioClip[] impacts;

	public AudioClip announcement;
	public AudioClip catNormal;
	public AudioClip catScared;
	public AudioClip waterImpact;

	public AudioClip alarm;
	public AudioClip landingGear;
	public AudioClip touchDown;

	public AudioClip gameNormalMusic;
	public AudioClip gameDangerMusic;
	public AudioClip menuMusic;

	public AudioSource musicSource;

	public float sfxVol = 1;
	public float musicVol = 1;

	// Use this for initialization
	void Start () {
	}
	
	public void	playMusic(AudioClip music){
		// Passing the clip that is already set does not restart or re-level it.
		if(musicSource.clip!=music){
			musicSource.clip=music;
			musicSource.volume=musicVol;
			musicSource.Play();
		}
	}

	public void playAudio(AudioClip clip,Vector3 pos){
		// One-shot sounds play only when sfxVol is exactly 1; any other value, such as 0.5, plays
		// nothing.
		if(sfxVol==1){
			// Each sound gets its own temporary object, which is destroyed after the clip's
			// length, once playback ends.
			GameObject src=new GameObject(clip.name, typeof(AudioSource));
			src.transform.position=pos;
			AudioSource s=src.GetComponent<AudioSource>();
			s.dopplerLevel=0;
			s.rolloffMode=AudioRolloffMode.Linear;
			s.clip=clip;
			s.Play();
			Destroy(src,clip.length);
		}
	}

	public AudioSource setAudioSource(AudioClip clip,GameObject obj){
		// The returned source is not started. Its volume is taken from sfxVol at call time, and
		// the caller decides when it plays.
		AudioSource a=obj.AddComponent<AudioSource>();
		a.clip=clip;
		a.dopplerLevel=0;
		a.volume=sfxVol;
		return a;
	}
	
	// Update is called once per frame
	void Update () {

	}
}
