/*
 * Maps group names to WaypointGroup objects; the static Instance searches the scene once and
 * caches the result, and an unknown name yields null.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaypointManager : MonoBehaviour {
	private static WaypointManager instance;
	
	private Dictionary<string, WaypointGroup> waypointGroups = new Dictionary<string, WaypointGroup>();

	public static WaypointManager Instance {
		get {
			// Unity treats a destroyed object as false, so the search runs again after the manager
			// is destroyed.
			if (!instance) {
				instance = FindObjectOfType(typeof (WaypointManager)) as WaypointManager;
				if (!instance)
					Debug.LogError("unable to locate waypoint manager in the scene");
			}
			return instance;
		}
	}
	
	public Dictionary<string, WaypointGroup> WaypointGroups {
		get {
			return waypointGroups;
		}
	}
	
	public WaypointGroup WaypointGroupByName(string name) {
		if (waypointGroups.ContainsKey(name))
			return waypointGroups[name];
		
		return null;
	}
}
