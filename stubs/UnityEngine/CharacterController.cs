// Part of the stand-in for the Unity engine: a character's upright capsule collider.
namespace UnityEngine
{
	/// <summary>
	/// Shape only: Unity's Move, SimpleMove and isGrounded are absent here.
	/// </summary>
	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;

		public override Bounds bounds
		{
			get { return Capsule.Bounds(this, center, radius, height, 1); }
		}

		internal override Vector3 CoreClosest(Vector3 point)
		{
			return Capsule.Closest(this, point, center, radius, height, 1);
		}

		internal override float Sweep(Vector3 origin, Vector3 direction, float radius)
		{
			return Capsule.Sweep(this, origin, direction, radius, center, this.radius, height, 1);
		}

		internal override float CoreRadius
		{
			get { return Capsule.Radius(this, radius, 1); }
		}
	}
}
