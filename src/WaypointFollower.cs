/*
 * Drives a NavMeshAgent along a named waypoint group: Start looks the group up in the
 * WaypointManager, FollowWaypoints heads for the group's current waypoint, and later moves come
 * from waypoints calling GoToWaypoint, optionally after a pause. Other components on the object
 * hear progress through the OnGoToWaypoint, OnPausedAtWaypoint and OnStopFollowingWaypoints
 * messages.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(NavMeshAgent))]
public class WaypointFollower : MonoBehaviour {
	public string waypointGroupName;
	public bool autoFollowWaypoints = true;
	
	private NavMeshAgent navMeshAgent;
	private WaypointGroup waypointGroup;
	private bool isFollowingWaypoints;
	
	void Awake() {
		navMeshAgent = GetComponent<NavMeshAgent>();
	}
	
	void OnDisable() {
		StopFollowingWaypoints();
	}
	
	void Start() {
		waypointGroup = WaypointManager.Instance.WaypointGroupByName(waypointGroupName);
		
		if (waypointGroup) {
			if (autoFollowWaypoints)
				FollowWaypoints();
		}
		else if (Debug.isDebugBuild) {
			Debug.LogError("unable to locate waypoint group: " + waypointGroupName);
		}
	}
	
	public void FollowWaypoints() {
		if (!isFollowingWaypoints) {
			isFollowingWaypoints = true;
			GoToWaypoint(waypointGroup.CurrentWaypoint);
		}
	}
	
	public void GoToWaypoint(Waypoint waypoint) {
		// Disabled followers ignore every move request, including delayed ones whose coroutine
		// keeps running after the component is disabled.
		if (!enabled)
			return;
		
		if (waypoint != null) {
			navMeshAgent.SetDestination(waypoint.transform.position);
			
			// Resume restarts an agent halted by a pause or a stop.
			navMeshAgent.Resume();
			
			SendMessage("OnGoToWaypoint", waypoint, SendMessageOptions.DontRequireReceiver);
		}
		else if (Debug.isDebugBuild)
			Debug.LogWarning("provided waypoint was not defined");
	}
	
	IEnumerator GoToWaypointDelayed(Waypoint waypoint, float delay) {
		yield return new WaitForSeconds(delay);
		GoToWaypoint(waypoint);
	}
	
	public void GoToWaypoint(Waypoint waypoint, float delay) {
		if (delay > 0) {
			SendMessage("OnPausedAtWaypoint", SendMessageOptions.DontRequireReceiver);
			
			navMeshAgent.Stop();
			StartCoroutine(GoToWaypointDelayed(waypoint, delay));
		}
		else {
			GoToWaypoint(waypoint);
		}
	}
	
	public void StopFollowingWaypoints() {
		// The flag makes repeat stops harmless and lets FollowWaypoints start again afterwards.
		if (isFollowingWaypoints) {
			isFollowingWaypoints = false;
			navMeshAgent.Stop();
			SendMessage("OnStopFollowingWaypoints", SendMessageOptions.DontRequireReceiver);
		}
	}
}
