// Part of the stand-in for the Unity engine: the screen's size in pixels (a host may set it).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;

		public static Resolution currentResolution
		{
			get { return new Resolution { width = width, height = height }; }
		}
	}
}
