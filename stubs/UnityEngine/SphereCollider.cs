// Part of the stand-in for the Unity engine: a sphere collider (center and radius in local space).
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get { return new Bounds(WorldPoint(center), Vector3.one * (CoreRadius * 2f)); }
		}

		internal override Vector3 CoreClosest(Vector3 point)
		{
			return WorldPoint(center);
		}

		internal override float Sweep(Vector3 origin, Vector3 direction, float radius)
		{
			return Physics.RaySphere(origin, direction, WorldPoint(center), CoreRadius + radius);
		}

		internal override float CoreRadius
		{
			get
			{
				Vector3 s = WorldScale();
				return radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
			}
		}
	}
}
