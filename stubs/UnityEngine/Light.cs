// Part of the stand-in for the Unity engine: a light's settings (nothing is lit).
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}
}
