// Part of the stand-in for the Unity engine: a capsule collider along its local x, y or z axis (direction 0, 1, 2).
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		public override Bounds bounds
		{
			get { return Capsule.Bounds(this, center, radius, height, direction); }
		}

		internal override Vector3 CoreClosest(Vector3 point)
		{
			return Capsule.Closest(this, point, center, radius, height, direction);
		}

		internal override float Sweep(Vector3 origin, Vector3 direction, float radius)
		{
			return Capsule.Sweep(this, origin, direction, radius, center, this.radius, height, this.direction);
		}

		internal override float CoreRadius
		{
			get { return Capsule.Radius(this, radius, direction); }
		}
	}
}
