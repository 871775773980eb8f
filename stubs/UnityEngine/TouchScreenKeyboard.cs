// Part of the stand-in for the Unity engine: the device's on-screen keyboard; the host types into it.
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		public static bool autorotateToPortrait = true;
		public static bool autorotateToPortraitUpsideDown = true;
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;

		/// <summary>The text typed so far.</summary>
		public string text;
		/// <summary>Set when the user has finished typing.</summary>
		public bool done;

		public static TouchScreenKeyboard Open(string text)
		{
			return new TouchScreenKeyboard { text = text };
		}
	}
}
