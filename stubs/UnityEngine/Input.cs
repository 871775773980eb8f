// Part of the stand-in for the Unity engine: Input, which reads the touches the host sets in
// Engine.Touches, and Touch, one finger on the screen.
namespace UnityEngine
{
	public static class Input
	{
		public static int touchCount { get { return Touches.Length; } }
		public static Touch GetTouch(int index) { return Touches[index]; }
		public static Touch[] touches { get { return (Touch[])Touches.Clone(); } }

		static Touch[] Touches { get { return Engine.Touches ?? new Touch[0]; } }
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
}
