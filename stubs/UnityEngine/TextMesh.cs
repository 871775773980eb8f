// Part of the stand-in for the Unity engine: text shown in the world (nothing is drawn).
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = "";
	}
}
