/*
 * Collects the Enemy components under this object on Awake and, through Started, reports whether a
 * Player-tagged collider has entered its trigger.
 */
using UnityEngine;


public class Encounter : MonoBehaviour
{
	public Enemy[] enemies;
	public Device[] devicesToTrigger;
	
	// Internal
	bool encounterBegun = false;
	bool encounterComplete = false;
	
	private void Awake()
	{
		// Replaces any array assigned in the Inspector with the enemies found on this object and
		// its children.
		enemies = gameObject.GetComponentsInChildren<Enemy>();
	}
	
	//Notify enemy when a player enters
	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			NotifyEnemies();
			encounterBegun = true;
		}
	}

	private void NotifyEnemies()
	{
		foreach (Enemy enemy in enemies)
			enemy.PlayerDetected();
	}
	
	public bool Started
	{
		get { return encounterBegun; }
	}
}
