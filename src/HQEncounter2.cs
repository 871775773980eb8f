using UnityEngine;
using System.Collections;

/// <summary>
/// Script to handle Encounter 2 in HQ level
/// </summary>
public class HQEncounter2 : MonoBehaviour {
	public GameObject[] enemies;			// enemies to handle
	public Transform[] destinations;		// where the enemies will run to	
	public DoorController exitDoor;
	public Collider blocker;
	public MonoBehaviour nextEncounter;
	public float nextEncounterDelay = 5f;
	
	// cached/related objects
	private NavMeshAgent[] enemyNavAgents;  // d.o.r.k.
	private Stats[] enemyStats;				// P.C.R.
	private Enemy[] enemyEnemies;			// F.S.M

		
	private Player player;
	private Stats playerStats;
	private HUDController hud;
	
	private void Awake() {
		player = Player.Instance;
		playerStats = player.GetComponentInChildren<Stats>();
		hud = HUDController.Instance;
		
		// cache references
		enemyNavAgents = new NavMeshAgent[enemies.Length];
		enemyStats = new Stats[enemies.Length];
		enemyEnemies = new Enemy[enemies.Length];
		for(int i = 0; i < enemies.Length; i++) {
			enemyNavAgents[i] = enemies[i].GetComponentInChildren<NavMeshAgent>();
			enemyStats[i] = enemies[i].GetComponentInChildren<Stats>();			
			enemyEnemies[i] = enemies[i].GetComponentInChildren<Enemy>();
		}
	}
	
	// spawn/activate
	private void Start () {
		StartCoroutine( RunEncounter() );
	}
	
	IEnumerator RunEncounter() {
		// unlock the exit door while the enemies run off
        exitDoor.IsLocked = false;
		for(int i = 0; i < enemies.Length; i++) {
			// make enemies chase objects instead of killing player
			// set enemy's stopping distance and speed            
			enemyNavAgents[i].speed = enemyEnemies[i].chaseSpeed;
			enemyNavAgents[i].stoppingDistance = 0f;			// dont stop on contact
			enemyNavAgents[i].SetDestination(destinations[i].position);
			// so true till we reach the destination
			enemyStats[i].IsInvincible = true;
			enemies[i].BroadcastMessage("OnChaseObject", destinations[i]);	// needed to trigger animations
		}

		// give them time to spread out
		yield return new WaitForSeconds(1f);
		
		// wait till they all stop
		for(int i = 0; i < enemies.Length; i++) {
			// Checked in order, so enemy i gets OnStopWalking only after every earlier enemy has
			// arrived. This uses a 0.1 tolerance, unlike the exact check in HQEncounter1.
			while(enemyNavAgents[i].remainingDistance > .1f)
				yield return null;

			// spawn events look for this message
			// this really for BOYS type npm
			enemies[i].BroadcastMessage("OnStopWalking");
		}
			
		// close exit on player
		exitDoor.CloseDoor();
		// Closed first and then locked, which traps the player in the room for the fight.
		exitDoor.IsLocked = true;
		
		// open blocker so npm can find their way through the nav mesh
		blocker.enabled = false;
		
		//... and make destructable		
		for(int i = 0; i < enemies.Length; i++) {
			// givem the raghorses
			enemyStats[i].IsInvincible = false;
			// pkachu! (set in case enemy doesnt see the player and loiters forever)
			enemyEnemies[i].PlayerDetected();			
		}
		
		// off with thier heads!
		hud.Splat("\"KILL THE INTRUDER!\"", 2f, false);
		
		// wait for the player or the enemies to die
		for(int i = 0; i < enemies.Length; i++)
			while(playerStats.IsAlive && enemyStats[i].IsAlive)
				yield return null;           
	
		// if player died, then game over else done with this level;
		if(playerStats.IsAlive) {
			// unlock door for player to move back through
			exitDoor.IsLocked = false;
			
			// trigger next EventTrigger if it exists
			if(nextEncounter != null) {
				yield return new WaitForSeconds(nextEncounterDelay);
				nextEncounter.enabled = true;
			}
			
			enabled = false;  // turn off this script
			
		}
	}
}
