// Part of the stand-in for the Unity engine: one point of a contact that the host reports.
namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point;
	}
}
