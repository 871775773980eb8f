using UnityEngine;
using System.Collections;

/// <summary>
/// Script to handle Encounter 1 in HQ level
/// </summary>
public class HQEncounter1 : MonoBehaviour {
	public GameObject boss;		// enemy to handle
	public DoorController exitDoor;
	public Collider blocker;
	public Transform bossEscapeDestination;		// where the boss will run to
	public float bossHealthPercentToAdvance = 0.25f;	// when slimie will high tail it		
	public MonoBehaviour nextEncounter;
	public float nextEncounterDelay = 5f;
	
	// cached/related objects
	private Stats bossStats;
	private Enemy enemy;							// F.S.M
	private Player player;
	private Stats playerStats;
	private NavMeshAgent navMeshAgent;				// d.o.r.k.
	
	HUDController hud;
	
    private void Awake() {
		bossStats = boss.GetComponentInChildren<Stats>();
		enemy = boss.GetComponentInChildren<Enemy>();
		
		player = Player.Instance;
		playerStats = player.GetComponentInChildren<Stats>();
	
		navMeshAgent = boss.GetComponentInChildren<NavMeshAgent>();
		hud = HUDController.Instance;
	}
	
	// spawn/activated
	void Start () {
		StartCoroutine( RunEncounter() );
	}
	
	IEnumerator RunEncounter() {
		// link event
		enemy.OnPlayerDetected += HandleEnemyOnPlayerDetected;

		// wait until enemy health at the advance percentage or less   
		float healthTrigger = bossStats.health * bossHealthPercentToAdvance;
		// Polled each frame. It ends when the player dies or the boss falls to the trigger.
		while(playerStats.IsAlive && bossStats.health > healthTrigger)
			yield return null;
		
		// boss at trigger health
		if(playerStats.IsAlive) {
            // no dying now
			bossStats.IsInvincible = true;
			yield return new WaitForSeconds(.5f);

			// hud msg
			hud.Splat("\"I WILL NOT BE TERMINATED!\"", 2f, false);
			
			enemy.ForceStopEngage = true;
			yield return new WaitForSeconds(1f);

			blocker.enabled = true;  	// see Nav Mesh over font grate
			exitDoor.IsLocked = false;
			yield return new WaitForSeconds(1f);
			
			// A zero stopping distance lets the agent walk onto the destination.
			navMeshAgent.stoppingDistance = 0f;			// dont stop on contact
			navMeshAgent.SetDestination(bossEscapeDestination.position);
			boss.BroadcastMessage("OnChaseObject", bossEscapeDestination);	// needed to trigger animations
            // Gives the agent time to compute its path before remainingDistance is polled.
            yield return new WaitForSeconds(1f);
			
			// wait till boss at destination; an agent halts within a small distance of it
			while(navMeshAgent.remainingDistance > .1f)
				yield return null;
			
			// go away!
			hud.Splat("\"SICK HIM BOYS!\"", 2f, false);
			boss.SetActiveRecursively(false);
		
			// trigger next EventTrigger if it exists
			if(nextEncounter != null) {
				yield return new WaitForSeconds(nextEncounterDelay);
				nextEncounter.enabled = true;
			}
			
			enabled = false;  // turn off this script
		}		
		else
			hud.Splat("\"INTRUDER TERMINATED!\"", 2f, true);
	}
	
	// enemy spots player
	void HandleEnemyOnPlayerDetected (Enemy anEnemy)
	{
		// Unsubscribed on first detection, so the taunt shows only once.
		anEnemy.OnPlayerDetected -= HandleEnemyOnPlayerDetected;
		
		hud.Splat("\"YOU WILL PERISH!\"", 2f, false);
	}
}
