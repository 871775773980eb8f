// Stand-in for NGUI's NGUITools: only the sound helper the game calls.
using UnityEngine;

public static class NGUITools
{
	private static AudioSource source;

	/// <summary> Plays a UI sound on one shared audio source kept across scenes. </summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (source == null)
		{
			GameObject go = new GameObject("UI Sound");
			Object.DontDestroyOnLoad(go);
			source = go.AddComponent<AudioSource>();
		}
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		return source;
	}
}
