// Stand-in for Unity's audio, particle, trail and GUI texture components: their state only.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop, playOnAwake = true, isPlaying;
		public float volume = 1f, pitch = 1f;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class ParticleSystem : Component
	{
		public float emissionRate;
		public float duration = 1f;
	}

	public class TrailRenderer : Component
	{
		public float time;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}
}
