// Part of the stand-in for the Unity engine: a contact as a host sends it with OnCollisionEnter (none are simulated).
namespace UnityEngine
{
	public class Collision
	{
		/// <summary>The other object's collider.</summary>
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];

		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
