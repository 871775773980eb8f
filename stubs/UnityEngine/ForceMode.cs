// Part of the stand-in for the Unity engine: how Rigidbody.AddForce reads its force.
namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}
}
