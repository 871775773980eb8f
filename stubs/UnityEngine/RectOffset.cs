// Part of the stand-in for the Unity engine: pixel widths at the four sides of a rectangle.
using System;

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
	}
}
