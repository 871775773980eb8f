using UnityEngine;

/// <summary>
/// Spawns head collectible from attached Enemy script
/// </summary>
public class HeadSpawner : MonoBehaviour {	
	public Transform whereToSpawn;		// point to spawn object
	public GameObject headPrefab;		// prefab to instantiate
	private int xp;						// collectible frag/head worth
	
	// cache details from enemy
	private void Awake() {
		Enemy enemy = GetComponent<Enemy>();
		// Requires an Enemy on this object. XP is copied once, so later changes to enemy.XP aren't
		// passed on.
		xp = enemy.XP;
	}
	
	// called by proper animation from the enemy
	private void SpawnHead() {
		GameObject head = Spawner.Spawn(headPrefab, whereToSpawn.position, whereToSpawn.rotation);
		Head headScript = head.GetComponent<Head>();
		// Set after Spawn, so the head's OnEnable runs before XP is assigned. XP matters only on
		// pickup.
		headScript.XP = xp;
	}	
}
