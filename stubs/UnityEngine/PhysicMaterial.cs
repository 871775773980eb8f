// Part of the stand-in for the Unity engine: a collider's surface kind (the game tells hit sounds by it).
namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
	}
}
