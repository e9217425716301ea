using UnityEngine;

public class ResetExplosion : MonoBehaviour
{
	
	private ParticleSystem Explosion;
	private float TimeElapsed;

	// Use this for initialization
	void Start ()
	{
		Explosion = GameObject.Find ("Explosion").GetComponent<ParticleSystem>();
	}

	private void PlayExplosion()
	{
		if(Explosion != null)
		{
			Explosion.Play ();
		}
	}

	// Update is called once per frame
	void Update ()
	{
		TimeElapsed += Time.deltaTime;

		// The leftover time is dropped, so each cycle runs slightly over 2 seconds.
		if (TimeElapsed > 2)
		{
			TimeElapsed = 0;
			PlayExplosion();
		}
	}
}
