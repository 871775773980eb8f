// Part of the stand-in for the Unity engine: a box collider (center and size in local space).
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		Vector3 WorldExtents()
		{
			return Vector3.Scale(size * 0.5f, WorldScale());
		}

		/// <summary>
		/// Computed even when the collider is disabled or its object is inactive, whereas Unity
		/// then reports an empty box.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Quaternion rot = transform.rotation;
				Vector3 e = WorldExtents();
				Vector3 extents = Abs(rot * Vector3.right) * e.x + Abs(rot * Vector3.up) * e.y + Abs(rot * Vector3.forward) * e.z;
				return new Bounds(WorldPoint(center), extents * 2f);
			}
		}

		internal override Vector3 CoreClosest(Vector3 point)
		{
			Quaternion rot = transform.rotation;
			Vector3 c = WorldPoint(center), e = WorldExtents();
			Vector3 l = Quaternion.Inverse(rot) * (point - c);
			l = new Vector3(Mathf.Clamp(l.x, -e.x, e.x), Mathf.Clamp(l.y, -e.y, e.y), Mathf.Clamp(l.z, -e.z, e.z));
			return c + rot * l;
		}

		internal override float Sweep(Vector3 origin, Vector3 direction, float radius)
		{
			Quaternion inverse = Quaternion.Inverse(transform.rotation);
			return Physics.SweepBox(inverse * (origin - WorldPoint(center)), inverse * direction, WorldExtents(), radius);
		}

		/// <summary>On the surface itself the normal is that of the face the point is nearest to.</summary>
		internal override Vector3 Normal(Vector3 point)
		{
			Vector3 n = point - CoreClosest(point);
			if (n.sqrMagnitude > 1e-8f)
				return n.normalized;
			Quaternion rot = transform.rotation;
			Vector3 e = WorldExtents();
			Vector3 l = Quaternion.Inverse(rot) * (point - WorldPoint(center));
			int axis = 0;
			float best = -1f;
			for (int i = 0; i < 3; i++)
			{
				float ratio = e[i] > 0f ? Mathf.Abs(l[i]) / e[i] : float.MaxValue;
				if (ratio > best)
				{
					best = ratio;
					axis = i;
				}
			}
			Vector3 local = Vector3.zero;
			local[axis] = Mathf.Sign(l[axis]);
			return rot * local;
		}
	}
}
