using UnityEngine;
using System.Collections;

/// <summary>
/// HQ Encounter 4.
/// 1. Spawn encounter enemies in waves
/// 2. Enemies chase destinations
/// </summary>
public class HQEncounter4 : MonoBehaviour
{
	/// <summary>
	/// Indexes are fixed by the waves: 0-3, 4-5, 6-7, 8-11, 12-15, then 16-27 for the final wave,
	/// so at least 28 entries are needed.
	/// </summary>
	public GameObject[] enemies;
	/// <summary>
	/// Indexed like enemies; only the first five waves read it, so entries 0-15 must be set.
	/// </summary>
	public Transform[] destinations;
	public float nextEncounterDelay = 1.0f;
	public MonoBehaviour nextEncounter;
	
	private NavMeshAgent[] enemyNavAgents;
	private Stats[] enemyStats;
	private Enemy[] enemyEnemies;
	
	private Player player;
	private Stats playerStats;
	private HUDController hud;
	
	private void Awake()
	{
		player = Player.Instance;
		playerStats = player.GetComponentInChildren<Stats>();
		
		hud = HUDController.Instance;
		
		// These three arrays run parallel to enemies, index for index.
		enemyNavAgents = new NavMeshAgent[enemies.Length];
		enemyStats = new Stats[enemies.Length];
		enemyEnemies = new Enemy[enemies.Length];
		
		for (int i = 0; i < enemies.Length; i++)
		{
			enemyNavAgents[i] = enemies[i].GetComponentInChildren<NavMeshAgent>();
			enemyStats[i] = enemies[i].GetComponentInChildren<Stats>();
			enemyEnemies[i] = enemies[i].GetComponentInChildren<Enemy>();
		}
		
		// Components are looked up before deactivation because GetComponentInChildren skips
		// inactive objects. Enemies stay hidden until their wave spawns them.
		foreach (GameObject enemy in enemies)
			enemy.SetActiveRecursively(false);
	}
	
	private void Start()
	{
		StartCoroutine(RunEncounter());
	}
	
	private IEnumerator RunEncounter()
	{
		// Wave 1
		// 4x enemies chase destinations
		hud.Splat("FIRST SUPPORT WAVE", 2f);
		
		// Wave 1 is fully serial: each enemy walks, fights and must die before the next one
		// spawns.
		for (int i = 0; i < 4; i++)
		{
			if (playerStats.IsAlive == false)
				break;
			enemies[i].SetActiveRecursively(true);
		
			// Invincibility is lifted only once the enemy is spawned.
			enemyStats[i].IsInvincible = false;
			
			// Manually chase the destinations
			enemyNavAgents[i].speed = enemyEnemies[i].chaseSpeed;
			// Zero stopping distance makes the agent walk right onto the point; arrival is judged
			// below at 0.1.
			enemyNavAgents[i].stoppingDistance = 0;
			enemyNavAgents[i].SetDestination(destinations[i].position);
			enemies[i].BroadcastMessage("OnChaseObject", destinations[i]);
			
			// The wait lets the path be computed before remainingDistance is read, so a pending
			// path is not taken as already arrived.
			yield return new WaitForSeconds(1.0f);
			
			// Also leaves early if either the player or this enemy dies on the way.
			while (playerStats.IsAlive && enemyStats[i].IsAlive && enemyNavAgents[i].remainingDistance > 0.1f)
				yield return null;
			
			if (enemyStats[i].IsAlive)
				enemies[i].BroadcastMessage("OnStopWalking");
			// Only a living enemy facing a living player is switched to attacking.
			if (playerStats.IsAlive && enemyStats[i].IsAlive)
				enemyEnemies[i].PlayerDetected();
			
			while (playerStats.IsAlive && enemyStats[i].IsAlive)
				yield return null;
			// One-second pause after each kill before the next spawn.
			yield return new WaitForSeconds(1.0f);
		}
		
		// Check we are still alive. If we died, don't need to spawn any more enemies
		if (playerStats.IsAlive)
		{
			// Wave 2
			// 2x enemies chase destinations
			// PlayerDetected() on both of them
			hud.Splat("NEXT WAVE", 2f);
			
			// Waves 2-5 spawn each enemy after the previous one reaches its point, then wait for
			// all of them to die.
			for (int i = 4; i < 6; i++)
			{
				if (playerStats.IsAlive == false)
					break;
				enemies[i].SetActiveRecursively(true);
			
				enemyStats[i].IsInvincible = false;
				
				// Manually chase the destinations
				enemyNavAgents[i].speed = enemyEnemies[i].chaseSpeed;
				enemyNavAgents[i].stoppingDistance = 0;
				enemyNavAgents[i].SetDestination(destinations[i].position);
				enemies[i].BroadcastMessage("OnChaseObject", destinations[i]);
				
				yield return new WaitForSeconds(1.0f);
				
				while (playerStats.IsAlive && enemyStats[i].IsAlive && enemyNavAgents[i].remainingDistance > 0.1f)
					yield return null;
				if (enemyStats[i].IsAlive)
					enemies[i].BroadcastMessage("OnStopWalking");
				if (playerStats.IsAlive && enemyStats[i].IsAlive)
					enemyEnemies[i].PlayerDetected();
			}
			
			// Waits on each enemy in index order; one already dead passes at once but still costs
			// the one-second pause.
			for (int i = 4; i < 6; i++)
			{
				while (playerStats.IsAlive && enemyStats[i].IsAlive)
					yield return null;
				
				yield return new WaitForSeconds(1.0f);
			}
			
			if (playerStats.IsAlive)
			{
				// Wave 3
				// 2x enemies chase destinations
				// PlayerDetected() on all of them.
				
				for (int i = 6; i < 8; i++)
				{
					if (playerStats.IsAlive == false)
						break;
					enemies[i].SetActiveRecursively(true);
					
					enemyStats[i].IsInvincible = false;
					
					enemyNavAgents[i].speed = enemyEnemies[i].chaseSpeed;
					enemyNavAgents[i].stoppingDistance = 0;
					enemyNavAgents[i].SetDestination(destinations[i].position);
					enemies[i].BroadcastMessage("OnChaseObject", destinations[i]);
					
					yield return new WaitForSeconds(1.0f);
					
					while (playerStats.IsAlive && enemyStats[i].IsAlive && enemyNavAgents[i].remainingDistance > 0.1f)
						yield return null;
					if (enemyStats[i].IsAlive)
						enemies[i].BroadcastMessage("OnStopWalking");
					if (playerStats.IsAlive && enemyStats[i].IsAlive)
						enemyEnemies[i].PlayerDetected();
				}
				
				for (int i = 6; i < 8; i++)
				{
					while (playerStats.IsAlive && enemyStats[i].IsAlive && enemyStats[i].IsAlive)
						yield return null;
					
					yield return new WaitForSeconds(1.0f);
				}
			}
		}
		
		// Again, only if we are still alive do we spawn the rest of the enemies.
		if (playerStats.IsAlive)
		{	
			// Wave 4
			// 4x enemies chase destinations
			// PlayerDetected() on all of them.
			hud.Splat("NEXT WAVE", 2f);
			
			for (int i = 8; i < 12; i++)
			{
				if (playerStats.IsAlive == false)
					break;
				enemies[i].SetActiveRecursively(true);
				
				enemyStats[i].IsInvincible = false;
				
				enemyNavAgents[i].speed = enemyEnemies[i].chaseSpeed;
				enemyNavAgents[i].stoppingDistance = 0;
				enemyNavAgents[i].SetDestination(destinations[i].position);
				enemies[i].BroadcastMessage("OnChaseObject", destinations[i]);
				
				yield return new WaitForSeconds(1.0f);
				
				while (playerStats.IsAlive && enemyStats[i].IsAlive && enemyNavAgents[i].remainingDistance > 0.1f)
					yield return null;
				if (enemyStats[i].IsAlive)
					enemies[i].BroadcastMessage("OnStopWalking");
				if (playerStats.IsAlive && enemyStats[i].IsAlive)
					enemyEnemies[i].PlayerDetected();
			}
			
			for (int i = 8; i < 12; i++)
			{
				while (playerStats.IsAlive && enemyStats[i].IsAlive && enemyStats[i].IsAlive)
					yield return null;
				
				yield return new WaitForSeconds(1.0f);
			}
		}
		
		// Again, only if the player is still alive, do we spawn more enemies
		if (playerStats.IsAlive)
		{
			// Wave 5
			// 4x enemies chase destinations
			// PlayerDetected() on all of them.
			hud.Splat("NEXT WAVE", 2f);
	
			for (int i = 12; i < 16; i++)
			{
				if (playerStats.IsAlive == false)
					break;
				enemies[i].SetActiveRecursively(true);
				
				enemyStats[i].IsInvincible = false;
				
				enemyNavAgents[i].speed = enemyEnemies[i].chaseSpeed;
				enemyNavAgents[i].stoppingDistance = 0;
				enemyNavAgents[i].SetDestination(destinations[i].position);
				enemies[i].BroadcastMessage("OnChaseObject", destinations[i]);
				
				yield return new WaitForSeconds(1.0f);
				
				while (playerStats.IsAlive && enemyStats[i].IsAlive && enemyNavAgents[i].remainingDistance > 0.1f)
					yield return null;
				if (enemyStats[i].IsAlive)
					enemies[i].BroadcastMessage("OnStopWalking");
				if (playerStats.IsAlive && enemyStats[i].IsAlive)
					enemyEnemies[i].PlayerDetected();
			}
			
			for (int i = 12; i < 16; i++)
			{
				while (playerStats.IsAlive && enemyStats[i].IsAlive && enemyStats[i].IsAlive)
					yield return null;
				
				yield return new WaitForSeconds(1.0f);
			}
		}
		
		// Again, only if the player is still alive, do we spawn more enemies
		if (playerStats.IsAlive)
		{
			// Wave 6
			// 12x enemies placed throughout the map.
			// PlayerDetected() on all of them.
			hud.Splat("FINAL WAVE", 2f);
			
			// The final wave uses no destinations: enemies start where they were placed and attack
			// at once, all in the same frame.
			for (int i = 16; i < 28; i++)
			{
				enemies[i].SetActiveRecursively(true);
				
				enemyStats[i].IsInvincible = false;
				
				enemyNavAgents[i].speed = enemyEnemies[i].chaseSpeed;
				
				if (playerStats.IsAlive && enemyStats[i].IsAlive)
					enemyEnemies[i].PlayerDetected();
			}
			
			for (int i = 16; i < 28; i++)
			{
				while (playerStats.IsAlive && enemyStats[i].IsAlive && enemyStats[i].IsAlive)
					yield return null;
				
				yield return new WaitForSeconds(1.0f);
			}
		}
		
		// If player is alive at the end of the encounter, then next encounter.
		if (playerStats.IsAlive)
		{
			// With no next encounter the sequence just ends. If the player died, this component
			// stays enabled and nothing follows.
			if (nextEncounter != null)
			{
				yield return new WaitForSeconds(nextEncounterDelay);
				nextEncounter.enabled = true;
			}
			
			// End the encounter
			this.enabled = false;
		}
	}
}
