// Part of the stand-in for the Unity engine: a flat image on the screen (nothing is drawn).
namespace UnityEngine
{
	public class GUITexture : Behaviour
	{
		/// <summary>The image's rectangle in pixels, offset from the object's position (given as fractions of the screen).</summary>
		public Rect pixelInset;

		public Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}

		/// <summary>Whether a screen point in pixels lies on the image.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			return GetScreenRect().Contains(screenPosition);
		}
	}
}
