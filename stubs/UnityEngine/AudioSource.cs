// Part of the stand-in for the Unity engine: a sound player that keeps its state (no audio is output).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public float volume = 1f;
		bool playing;
		float startTime;

		/// <summary>True from Play until Stop, or until the clip's length has passed when it does not loop.</summary>
		public bool isPlaying
		{
			get { return playing && clip != null && (loop || (Time.time - startTime) * Mathf.Abs(pitch) < clip.length); }
		}

		public void Play()
		{
			playing = clip != null;
			startTime = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}

		/// <summary>Plays a clip once at a place in the world; there is no audio output, so nothing remains of it.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
		}
	}
}
