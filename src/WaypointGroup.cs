/*
 * Holds an ordered list of waypoints with a cursor into it: Awake picks the starting index,
 * registers the group by name with the WaypointManager and gives each waypoint a back pointer, and
 * NextWaypoint moves the cursor in order or at random.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaypointGroup : MonoBehaviour {
	public new string name;
	public List<Waypoint> waypoints;
	
	public int initialWaypoint = 0;
	public bool randomizeNext = false;
	public bool randomizeInitial = false;
	
	private int currentWaypoint;
	
	void Awake() {
		currentWaypoint = initialWaypoint;
		
		if (randomizeInitial) {
			currentWaypoint = Random.Range(0, waypoints.Count);
		}
		
		WaypointManager wpm = WaypointManager.Instance;
		// Dictionary.Add throws on a repeated key, so each group name must be unique.
		wpm.WaypointGroups.Add(name, this);
		
		if (Debug.isDebugBuild)
			Debug.Log("waypoint group added to waypoint manager: " + name);
		
		// notify all waypoints that this is their group
		foreach (Waypoint w in waypoints) {
			w.WaypointGroup = this;
		}
	}
	
	public Waypoint CurrentWaypoint {
		get {
			return waypoints[currentWaypoint];
		}
		set {
			currentWaypoint = waypoints.IndexOf(value);
		}
	}
	
	public Waypoint NextWaypoint {
		get {			
			Waypoint next;
			
			if (randomizeNext) {
				// Random picks repeat until they differ from the old index; with one waypoint the
				// cursor stays put.
				if (waypoints.Count > 1) {
					int old = currentWaypoint;
					do {
						currentWaypoint = Random.Range(0, waypoints.Count);
					} while (currentWaypoint == old);
				}
				
				next = waypoints[currentWaypoint];
			}
			else {
				// In order, the cursor wraps: with 3 waypoints, index 2 steps to 3 and resets to
				// 0.
				currentWaypoint++;
				if (currentWaypoint == waypoints.Count)
					currentWaypoint = 0;
				
				next = waypoints[currentWaypoint];
			}
			
			return next;
		}
	}
	
	void OnDrawGizmos() {
		if (waypoints != null) {
			Gizmos.color = Color.magenta;
			
			if (waypoints.Count > 1) {
				Waypoint start = waypoints[0];
				Waypoint prev = waypoints[0];
				for (int i = 1; i < waypoints.Count; i++) {
					Gizmos.DrawLine(prev.transform.position, waypoints[i].transform.position);
					prev = waypoints[i];
				}
				Gizmos.DrawLine(prev.transform.position, start.transform.position);
			}
		}
	}
}
