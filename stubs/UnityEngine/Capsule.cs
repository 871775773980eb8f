// Part of the stand-in for the Unity engine: the capsule measures shared by CapsuleCollider and CharacterController.
namespace UnityEngine
{
	/// <summary>The capsule's measures, shared by CapsuleCollider and CharacterController.</summary>
	static class Capsule
	{
		internal static float Radius(Collider c, float radius, int direction)
		{
			Vector3 s = c.WorldScale();
			s[direction] = 0f;
			return radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
		}

		/// <summary>The two ends of the capsule's core segment.</summary>
		static void Ends(Collider c, Vector3 center, float radius, float height, int direction, out Vector3 a, out Vector3 b)
		{
			Vector3 axis = Vector3.zero;
			axis[direction] = 1f;
			float half = Mathf.Max(height * 0.5f * c.WorldScale()[direction] - Radius(c, radius, direction), 0f);
			Vector3 mid = c.WorldPoint(center), offset = c.transform.rotation * axis * half;
			a = mid - offset;
			b = mid + offset;
		}

		internal static Vector3 Closest(Collider c, Vector3 point, Vector3 center, float radius, float height, int direction)
		{
			Vector3 a, b;
			Ends(c, center, radius, height, direction, out a, out b);
			Vector3 ab = b - a;
			float len = ab.sqrMagnitude;
			return len > 0f ? a + ab * Mathf.Clamp01(Vector3.Dot(point - a, ab) / len) : a;
		}

		internal static float Sweep(Collider c, Vector3 origin, Vector3 way, float sweepRadius, Vector3 center, float radius, float height, int direction)
		{
			Vector3 a, b;
			Ends(c, center, radius, height, direction, out a, out b);
			return Physics.RayCapsule(origin, way, a, b, Radius(c, radius, direction) + sweepRadius);
		}

		/// <summary>
		/// These bounds also ignore whether the collider is enabled or its object active, where
		/// Unity gives an empty box.
		/// </summary>
		internal static Bounds Bounds(Collider c, Vector3 center, float radius, float height, int direction)
		{
			Vector3 a, b;
			Ends(c, center, radius, height, direction, out a, out b);
			Vector3 r = Vector3.one * Radius(c, radius, direction);
			Vector3 min = Vector3.Min(a, b) - r, max = Vector3.Max(a, b) + r;
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}
}
