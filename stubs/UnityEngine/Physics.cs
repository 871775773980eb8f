// Part of the stand-in for the Unity engine: scene queries against the enabled colliders of active objects.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>Sweeps a sphere along the ray; distance is how far its centre travelled.</summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, radius, direction, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>The colliders that touch or lie inside the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
			{
				if (c.Distance(position) <= radius)
					found.Add(c);
			}
			return found.ToArray();
		}

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Collider c in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
			{
				if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0)
					yield return c;
			}
		}

		/// <summary>The nearest collider that a sphere of the radius meets when moved along the ray.</summary>
		static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			if (direction == Vector3.zero)
				return false;
			float nearest = maxDistance;
			bool hit = false;
			foreach (Collider c in Colliders(layerMask))
			{
				if (c.Distance(origin) <= radius)
					continue;
				float t = c.Sweep(origin, direction, radius);
				if (t < Mathf.Infinity && t <= nearest)
				{
					Vector3 centre = origin + direction * t;
					hitInfo = new RaycastHit(c, c.ClosestPoint(centre), c.Normal(centre), t);
					nearest = t;
					hit = true;
				}
			}
			return hit;
		}

		/// <summary>How far along the ray (direction of length 1) it first meets the ball, or infinity.</summary>
		internal static float RaySphere(Vector3 origin, Vector3 direction, Vector3 centre, float radius)
		{
			Vector3 m = origin - centre;
			float b = Vector3.Dot(m, direction), k = m.sqrMagnitude - radius * radius;
			if (k > 0f && b > 0f)
				return Mathf.Infinity;
			float disc = b * b - k;
			return disc < 0f ? Mathf.Infinity : Mathf.Max(-b - Mathf.Sqrt(disc), 0f);
		}

		/// <summary>How far along the ray it first meets the capsule round the segment a-b, or infinity.</summary>
		internal static float RayCapsule(Vector3 origin, Vector3 direction, Vector3 a, Vector3 b, float radius)
		{
			float t = Mathf.Min(RaySphere(origin, direction, a, radius), RaySphere(origin, direction, b, radius));
			Vector3 axis = b - a;
			float length = axis.magnitude;
			if (length < 1e-6f)
				return t;
			axis /= length;
			Vector3 m = origin - a, mSide = m - axis * Vector3.Dot(m, axis), dSide = direction - axis * Vector3.Dot(direction, axis);
			float qa = dSide.sqrMagnitude, qb = Vector3.Dot(mSide, dSide), disc = qb * qb - qa * (mSide.sqrMagnitude - radius * radius);
			if (qa > 1e-12f && disc >= 0f)
			{
				float side = (-qb - Mathf.Sqrt(disc)) / qa, along = Vector3.Dot(m + direction * side, axis);
				if (side >= 0f && along >= 0f && along <= length)
					t = Mathf.Min(t, side);
			}
			return t;
		}

		/// <summary>
		/// How far along the ray, in the box's own frame (extents e about the origin), a ball of the radius
		/// first meets the box, or infinity. The box grown by the radius is the union of the box grown along
		/// each axis and the capsules round its twelve edges.
		/// </summary>
		internal static float SweepBox(Vector3 origin, Vector3 direction, Vector3 e, float radius)
		{
			float t = Mathf.Infinity;
			for (int i = 0; i < 3; i++)
			{
				Vector3 grown = e;
				grown[i] += radius;
				t = Mathf.Min(t, RayBox(origin, direction, grown));
				if (radius <= 0f)
					return t;
				int j = (i + 1) % 3, k = (i + 2) % 3;
				for (int corner = 0; corner < 4; corner++)
				{
					Vector3 a = Vector3.zero;
					a[j] = (corner & 1) == 0 ? -e[j] : e[j];
					a[k] = (corner & 2) == 0 ? -e[k] : e[k];
					Vector3 b = a;
					a[i] = -e[i];
					b[i] = e[i];
					t = Mathf.Min(t, RayCapsule(origin, direction, a, b, radius));
				}
			}
			return t;
		}

		static float RayBox(Vector3 origin, Vector3 direction, Vector3 e)
		{
			float near = 0f, far = Mathf.Infinity;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(direction[i]) < 1e-9f)
				{
					if (origin[i] < -e[i] || origin[i] > e[i])
						return Mathf.Infinity;
					continue;
				}
				float t1 = (-e[i] - origin[i]) / direction[i], t2 = (e[i] - origin[i]) / direction[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			return near <= far ? near : Mathf.Infinity;
		}
	}
}
