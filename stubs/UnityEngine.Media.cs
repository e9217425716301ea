// Stand-in for the Unity engine's sound, particles, animation and renderer (UnityEngine): they keep their state
// for the game to read back, with no sound or drawing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioClip : Object
	{
		public float length;
		public AudioClip (string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, maxDistance = 500, dopplerLevel = 1;
		public bool playOnAwake = true, isPlaying;
		public AudioRolloffMode rolloffMode;
		public void Play () { isPlaying = clip != null; }
	}

	// Plays from the moment it is made, as Unity plays a system on awake; one that does not loop stops after its duration.
	public class ParticleSystem : Component
	{
		public bool enableEmission = true, loop = true;
		public float duration = 1;
		float playedAt = Time.time;
		public bool isPlaying { get { return loop || Time.time < playedAt + duration; } }
		public void Play () { playedAt = Time.time; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
	}

	public class AnimationState
	{
		public float speed = 1, time;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool isPlaying;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();
		public AnimationState this [string name] {
			get {
				if (!states.ContainsKey (name))
					states [name] = new AnimationState ();
				return states [name];
			}
		}
		public void Play () { isPlaying = true; }
	}

	// Bounds centred on the transform, size scaled by it.
	public class Renderer : Component
	{
		public Vector3 size = Vector3.one;
		public Bounds bounds { get { return new Bounds (transform.position, Vector3.Scale (size, transform.lossyScale)); } }
	}
}
