/*
 * On OnSignal, moves this object to the checkpoint's position and rotation, then revives each
 * active Stats at full health.
 */
using UnityEngine;

public class SpawnAtCheckpoint : MonoBehaviour 
{
	public Transform checkpoint;
	
	void OnSignal()
	{
		transform.position = checkpoint.position;
		transform.rotation = checkpoint.rotation;

        ResetHealthOnAll();
	}

    static public void ResetHealthOnAll()
    {
        Stats[] stats = FindObjectsOfType(typeof(Stats)) as Stats[];
        foreach(Stats currStat in stats)
        {
            currStat.dead = false;
            // Set directly, so OnHealthChanged does not fire.
            currStat.health = currStat.maxHealth;
        }
    }
}
