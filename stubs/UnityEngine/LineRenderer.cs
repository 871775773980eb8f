// Part of the stand-in for the Unity engine: a line through points (nothing is drawn).
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position)
		{
		}

		public void SetWidth(float start, float end)
		{
		}
	}
}
