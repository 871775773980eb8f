using UnityEngine;

/// <summary>
/// Spawns a prefab in its position.
/// 
/// This also has an option to keep a reference to a transform to use in case something needs to
/// orient itself to this transform's rotation.
/// </summary>
public class PrefabSpawner : MonoBehaviour {

    public enum WhenToSpawn { Awake, Start, OnEnable, Manual, Disabled };

	public GameObject prefabToSpawn;
	public Transform playerRotationRef;
	public WhenToSpawn whenToSpawn;
    public SignalSender onSpawnedSignals;
	public bool removeCloneFromName = true;
	
	// Use this for initialization
	private void Awake () {
		if (whenToSpawn == WhenToSpawn.Awake) {
			SpawnIt();
		}
	}
	
	// Use this for initialization
	private void Start () {
		if (whenToSpawn == WhenToSpawn.Start) {
			SpawnIt();
		}
	}
	
	private void OnEnable() {
		// This fires on every re-enable, so in this mode a new copy is spawned each time.
		if (whenToSpawn == WhenToSpawn.OnEnable) {
			SpawnIt();
		}
	}
	
	public void SpawnIt() {
		// Disabled also blocks manual SpawnIt calls, not only the automatic hooks.
		if (prefabToSpawn != null && whenToSpawn != WhenToSpawn.Disabled) {
			GameObject instantiated = Instantiate(prefabToSpawn, transform.position, transform.rotation) as GameObject;
			if (removeCloneFromName) {
				// Instantiate appends "(Clone)"; stripping it leaves the prefab's own name.
				instantiated.name = instantiated.name.Replace("(Clone)", string.Empty);
			}
			// determine if there's a player rotation ref
			if (playerRotationRef != null) {
				// Only the player's rotation is copied, not its position. An object tagged
				// "Player" must already exist.
				GameObject player = GameObject.FindGameObjectWithTag("Player");
				player.transform.rotation = playerRotationRef.rotation;
			}
            // Send sync signals
            onSpawnedSignals.SendSignals(this);
		}
	}

}
