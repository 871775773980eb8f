// Part of the stand-in for the Unity engine: what a ray or sphere cast hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		Collider hitCollider;
		Vector3 hitPoint, hitNormal;
		float hitDistance;

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			hitCollider = collider;
			hitPoint = point;
			hitNormal = normal;
			hitDistance = distance;
		}

		public Collider collider { get { return hitCollider; } }
		/// <summary>
		/// Unity gives the transform of the hit rigidbody when there is one, but this stub always
		/// gives the collider's own transform.
		/// </summary>
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
		public Rigidbody rigidbody { get { return hitCollider != null ? hitCollider.attachedRigidbody : null; } }
		public Vector3 point { get { return hitPoint; } }
		public Vector3 normal { get { return hitNormal; } }
		public float distance { get { return hitDistance; } }
	}
}
