// Part of the stand-in for the Unity engine: the look of an immediate-mode GUI element (nothing is drawn).
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyle
	{
		/// <summary>The pixels at each side of the background image that do not stretch.</summary>
		public RectOffset border = new RectOffset();
	}
}
