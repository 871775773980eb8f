// Part of the stand-in for the Unity engine: the immediate-mode GUI (nothing is drawn).
namespace UnityEngine
{
	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style)
		{
		}
	}
}
