// Part of the stand-in for the Unity engine: an agent that walks its object straight to a destination (no navigation mesh).
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		/// <summary>The agent halts this far from its destination.</summary>
		public float stoppingDistance;
		Vector3 target;
		bool hasTarget;
		bool stopped;
		Vector3 currentVelocity;

		/// <summary>Sets where to go; an agent halted by Stop stays halted until Resume.</summary>
		public bool SetDestination(Vector3 target)
		{
			this.target = target;
			hasTarget = true;
			return true;
		}

		public float remainingDistance
		{
			get { return hasTarget ? Vector3.Distance(transform.position, target) : 0f; }
		}

		public Vector3 velocity { get { return enabled ? currentVelocity : Vector3.zero; } }

		public void Stop()
		{
			stopped = true;
			currentVelocity = Vector3.zero;
		}

		public void Resume()
		{
			stopped = false;
		}

		/// <summary>Each frame: a step of speed * deltaTime toward the destination, turned to face the way it goes.</summary>
		internal override void EngineUpdate()
		{
			currentVelocity = Vector3.zero;
			if (!hasTarget || stopped || Time.deltaTime <= 0f)
				return;
			Vector3 position = transform.position, to = target - position;
			float distance = to.magnitude;
			float travel = Mathf.Min(speed * Time.deltaTime, distance - stoppingDistance);
			if (travel <= 0f)
				return;
			transform.position = travel >= distance ? target : position + to * (travel / distance);
			currentVelocity = to * (travel / distance / Time.deltaTime);
			Vector3 flat = new Vector3(to.x, 0f, to.z);
			if (flat != Vector3.zero)
				transform.rotation = Quaternion.LookRotation(flat);
		}
	}
}
