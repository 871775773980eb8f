// Part of the stand-in for the Unity engine: the base of the collider shapes that the physics queries test.
namespace UnityEngine
{
	/// <summary>
	/// Each shape is a core (a box, a point or a segment) grown by a radius; the queries of Physics measure
	/// distances to it. No contacts are simulated.
	/// </summary>
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;

		/// <summary>The rigidbody on this object or the nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		/// <summary>The world-space box around the collider.</summary>
		public abstract Bounds bounds { get; }

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		/// <summary>The point of the core nearest to point.</summary>
		internal abstract Vector3 CoreClosest(Vector3 point);

		internal virtual float CoreRadius { get { return 0f; } }

		/// <summary>How far along the ray a ball of the radius first meets the collider, or infinity.</summary>
		internal abstract float Sweep(Vector3 origin, Vector3 direction, float radius);

		/// <summary>How far point is from the collider (zero or less inside).</summary>
		internal float Distance(Vector3 point)
		{
			return (point - CoreClosest(point)).magnitude - CoreRadius;
		}

		/// <summary>The point of the collider nearest to point.</summary>
		internal Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 core = CoreClosest(point), d = point - core;
			return d.magnitude <= CoreRadius ? point : core + d.normalized * CoreRadius;
		}

		/// <summary>The outward surface direction facing point.</summary>
		internal virtual Vector3 Normal(Vector3 point)
		{
			return (point - CoreClosest(point)).normalized;
		}

		/// <summary>The product of the local scales up the hierarchy, as absolute values.</summary>
		internal Vector3 WorldScale()
		{
			Vector3 s = Vector3.one;
			for (Transform t = transform; t != null; t = t.parent)
				s = Vector3.Scale(s, t.localScale);
			return Abs(s);
		}

		internal Vector3 WorldPoint(Vector3 local)
		{
			return transform.position + transform.rotation * Vector3.Scale(local, WorldScale());
		}

		internal static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
		}
	}
}
