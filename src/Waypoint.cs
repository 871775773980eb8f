using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class Waypoint : MonoBehaviour {
	public float triggerRadius = 0.2f;

	public bool stopHere;
	public float pauseAndWaitForMin;
	public float pauseAndWaitForMax;
	
	private WaypointGroup waypointGroup;
	
	void Awake() {
		Reset();
	}
	
	void Reset() {
		SphereCollider sc = (SphereCollider) collider;
		sc.radius = triggerRadius;
		sc.isTrigger = true;
	}
	
	// called by the group to set a back pointer
	public WaypointGroup WaypointGroup {
		set {
			waypointGroup = value;
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		WaypointFollower wpf = collider.gameObject.GetComponentInChildren<WaypointFollower>();
		
		// we found a waypoint follower and it's enabled
		if (wpf != null && wpf.enabled) {

			// honor the stop here flag
			if (stopHere) {
				wpf.StopFollowingWaypoints();
			}
			// otherwise determine where next to go
			else {	
				// the next waypoint follows this one, whichever follower arrived before
				waypointGroup.CurrentWaypoint = this;
				wpf.GoToWaypoint(waypointGroup.NextWaypoint, Random.Range(pauseAndWaitForMin, pauseAndWaitForMax));
			}
		}
	}
	
	void OnDrawGizmos() {
		Gizmos.color = new Color(157f / 255f, 219f / 255f, 248f / 255f, 0.75f);
		Gizmos.DrawSphere(transform.position, 0.2f);
	}
}
