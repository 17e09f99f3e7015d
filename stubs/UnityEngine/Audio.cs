// Stand-in for UnityEngine's audio: blank clips with a length, sources that know from Time whether they still play; no sound.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		readonly float len;
		internal AudioClip(string name, float length) { nm = name; len = length; }
		public float length { get { return len; } }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public float volume = 1, pitch = 1, minDistance = 1;
		bool playing, woke;
		float start;
		readonly float born = Time.time;

		// playOnAwake starts it from its creation, looked at the first time it is asked.
		void Wake()
		{
			if (woke || Engine.IsAsset(this)) return;
			woke = true;
			playing = playOnAwake;
			start = born;
		}
		public bool isPlaying
		{
			get
			{
				Wake();
				return playing && clip != null && (loop || Time.time - start < clip.length);
			}
		}
		public float time
		{
			get { return isPlaying ? (loop && clip.length > 0 ? (Time.time - start) % clip.length : Time.time - start) : 0; }
			set { start = Time.time - value; }
		}
		public void Play() { woke = playing = true; start = Time.time; }
		public void Stop() { woke = true; playing = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
	}
}
