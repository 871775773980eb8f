// Part of the stand-in for the Unity engine: a screen size.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width;
		public int height;
	}
}
