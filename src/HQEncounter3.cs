using UnityEngine;
using System.Collections;

/// <summary>
/// Script to handle Encounter 3 in HQ level
/// </summary>
public class HQEncounter3 : MonoBehaviour {
	public GameObject[] enemies;			// enemies handled in this encounter
	public GameObject boss;					// boss handled in this encounter
	
	// cached/related objects
	private Stats[] enemyStats;				// P.C.R.
	private Enemy[] enemyEnemies;			// F.S.M
	private Stats bossStats;				// P.C.R.
		
	private Player player;
	private Stats playerStats;
	private HUDController hud;
	public MonoBehaviour nextEncounter;
	public float nextEncounterDelay = 1f;
	
	private void Awake() {
		player = Player.Instance;
		playerStats = player.GetComponentInChildren<Stats>();
		bossStats = boss.GetComponentInChildren<Stats>();
		hud = HUDController.Instance;
		
		// cache references
		enemyStats = new Stats[enemies.Length];
		enemyEnemies = new Enemy[enemies.Length];
		for(int i = 0; i < enemies.Length; i++) {
			enemyStats[i] = enemies[i].GetComponentInChildren<Stats>();			
			enemyEnemies[i] = enemies[i].GetComponentInChildren<Enemy>();
		}
	}

	// spawn/activate
	private void Start () {
		StartCoroutine( RunEncounter() );
	}
	
	IEnumerator RunEncounter() {
		// wait for door to open and msg boss text
		yield return new WaitForSeconds(4f);
		
		//... and make destructable
		hud.Splat("FIND THE GUARDS", 2f, false);

		// The boss stays invincible, because this script never clears the flag.
		bossStats.IsInvincible = true;
		for(int i = 0; i < enemies.Length; i++) {
			// givem the raghorses
			enemyStats[i].invincible = false;
		}
	
		// wait for the player or the enemies to die
		for(int i = 0; i < enemies.Length; i++)
			while(playerStats.IsAlive && enemyStats[i].IsAlive)
				yield return null;           
		
		// if player died, then game over else done with this level;
		if(playerStats.IsAlive) {
			// trigger next EventTrigger if it exists
			if(nextEncounter != null) {
				yield return new WaitForSeconds(nextEncounterDelay);
				// If the player died, the script stays enabled and the next encounter is never
				// enabled.
				nextEncounter.enabled = true;
			}
			
			enabled = false;  // turn off this script
		}
	}
}
