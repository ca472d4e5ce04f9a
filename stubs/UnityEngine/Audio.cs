// Stand-in for the Unity engine's audio: clips and sources that keep their settings and play state; nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object { public float length = 60f; } // a blank clip stands for a minute-long track

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, dopplerLevel = 1f, minDistance = 1f, maxDistance = 500f, spatialBlend;
		public bool loop, playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get; private set; }
		bool paused;
		float position, since;

		// Playback position on the game clock, held within the clip.
		public float time
		{
			get
			{
				if (clip == null || clip.length <= 0f) return 0f;
				float t = position + (isPlaying ? Time.time - since : 0f);
				return loop ? t % clip.length : Mathf.Min(t, clip.length);
			}
		}

		public void Play() { position = 0f; since = Time.time; isPlaying = true; paused = false; }
		public void Stop() { position = 0f; isPlaying = paused = false; }
		public void Pause() { if (isPlaying) { position += Time.time - since; isPlaying = false; paused = true; } }
		public void UnPause() { if (paused) { since = Time.time; isPlaying = true; paused = false; } }
	}
}
