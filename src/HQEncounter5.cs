/*
 * Runs a scripted boss fight as a coroutine: two taunts three seconds apart, then the boss is made
 * vulnerable and alerted to the player. If the player outlives the boss, the listed colliders are
 * disabled and the listed doors move to the "Player" layer; otherwise a defeat message is shown.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// HQ Encounter 5. Boss Battle.
/// </summary>
public class HQEncounter5 : MonoBehaviour
{
	public GameObject boss;
	public Collider[] collidersToDisableAtEnd;
	public GameObject[] doorsToLetPlayerUseAtEnd;
	
	private Stats bossStats;
	private Enemy enemy;
	
	private Player player;
	private Stats playerStats;
	private HUDController hud;
	
	private void Awake()
	{
		bossStats = boss.GetComponentInChildren<Stats>();
		enemy = boss.GetComponentInChildren<Enemy>();
		
		player = Player.Instance;
		playerStats = player.GetComponentInChildren<Stats>();
		
		hud = HUDController.Instance;
	}
	
	private void Start()
	{
		StartCoroutine(RunEncounter());
	}
	
	private IEnumerator RunEncounter()
	{
		// "You are strong!"
		// "But you will be terminated."
		hud.Splat("\"YOU ARE STRONG\"", 2f);
		yield return new WaitForSeconds(3f);
		hud.Splat("\"BUT YOU WILL BE TERMINATED!\"", 2f);
		
		bossStats.IsInvincible = false;
		enemy.PlayerDetected();
		
		// Polls once per frame and ends as soon as either side's Stats reports death, so exactly
		// one of the two branches below runs.
		while (playerStats.IsAlive && bossStats.IsAlive)
			yield return null;
		
		// "We will not be stopped!" Then open the way out.
		if (playerStats.IsAlive)
		{
			hud.Splat("\"WE WILL NOT BE STOPPED!\"", 2f);
			
			foreach (Collider collider in collidersToDisableAtEnd)
				collider.enabled = false;
			
			foreach (GameObject door in doorsToLetPlayerUseAtEnd)
				door.layer = LayerMask.NameToLayer("Player");
		}
		else
		{
			hud.Splat("\"INTRUDER DESTROYED!\"", 2.0f, true);
		}
	}
}
