// Part of the stand-in for the Unity engine: a sound asset; only its length in seconds is known.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}
}
