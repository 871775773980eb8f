using UnityEngine;

/// <summary>
/// Manages the spawn position of the player. If a DataManager instance exists, it will look for a KEY_DATA_SPAWN_INDEX
/// variable to determine which spawn index to send the player to. If no DataManager is present,
/// the same key is read from the player prefs. If neither holds a value, the object's defaultSpawner is used.
/// 
/// This script also includes a convenience OnDrawGizmosSelected() method to iterate over the playerSpawners and
/// draw a line to them, so the designer can associate spawn locations with spawn sources.
/// </summary>
public class PlayerSpawnManager : MonoBehaviour {

    public enum When { Manual, Awake };

	public static string KEY_DATA_SPAWN_INDEX = "spawnIndex";

	public When whenToSpawn;
	public PrefabSpawner[] playerSpawners;
	public int defaultSpawner;
	
	// Use this for initialization
	private void Awake () {
		// Awake spawning happens only in Awake mode; in Manual mode other code must call Spawn.
		if (whenToSpawn == When.Awake) {
			Spawn();
		}
	}
	
	public void Spawn() {
		if (playerSpawners.Length > 0) {
			// the spawn index is also stored in player prefs so it'll work across level loads
			DataManager dm = DataManager.instance;
			int spawnIndex = defaultSpawner;

			if (dm != null) {
				// -1 marks "no stored index", so only a stored value of 0 or more replaces
				// defaultSpawner.
				int tempSpawnIndex = dm.GetInt(KEY_DATA_SPAWN_INDEX, -1);
				if (tempSpawnIndex > -1) {
					spawnIndex = tempSpawnIndex;
				}
			}
			else {
				int tempSpawnIndex = PlayerPrefs.GetInt(KEY_DATA_SPAWN_INDEX, -1);
				if (tempSpawnIndex > -1) {
					spawnIndex = tempSpawnIndex;
				}
			}
				
			// ensure index exists in the array, else revert to index 0
			if (spawnIndex >= playerSpawners.Length) {
				if (Debug.isDebugBuild) {
					Debug.LogError("Calculated spawn index is greater than the number of spawners; reverting to index 0");
				}
				spawnIndex = 0;
			}
			// spawn it
			playerSpawners[spawnIndex].SpawnIt();
			
		}
		else {
			if (Debug.isDebugBuild) {
				Debug.LogError("No spawners have been specified in the player spawn manager.");
			}
		}
	}
	
	void OnDrawGizmosSelected() {
		// draw little lines from this spawner to the corresponding spawn point so
		// designer knows which spawn source is which
		foreach (PrefabSpawner ps in playerSpawners) {
			// Empty slots in the array are skipped, so a partly filled list still draws its lines.
			if (ps != null) {
				Gizmos.DrawLine(transform.position, ps.transform.position);
			}
		}
	}
}
