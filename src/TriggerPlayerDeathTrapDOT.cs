/*
 * Deals repeated chemical damage to a Stats found on or under any collider that enters, every
 * tickTime seconds, until something leaves or health reaches 0.
 */
using System.Collections;
using UnityEngine;

public class TriggerPlayerDeathTrapDOT : MonoBehaviour
{
	private Stats stats;
	
	public float minDamagePerTick	= 20.0f;
	public int numTicks				= 5;
	public float tickTime 			= 1.0f;
	
	private YieldInstruction		tickYieldTime;
	private bool doApplyDamage;
	
	private void Awake()
	{
		//cache
		tickYieldTime = new WaitForSeconds(tickTime);
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		stats = collider.transform.GetComponentInChildren<Stats>();
		if (stats)
		{
			StartCoroutine(ApplyDamage(stats));
		}
	}
	
	// get the player out of the trigger to stop the damage
	private void OnTriggerExit(Collider collider)
	{
		// One flag serves every running damage loop, so any exit stops all of them.
		doApplyDamage = false;
		StopAllCoroutines();
	}
	private IEnumerator ApplyDamage(Stats stats)
	{
		doApplyDamage = true;
		
		// Fixed when the loop starts, e.g. 200 health over 5 ticks gives 40 per tick, while 50
		// health gives 10, which is raised to the 20 minimum.
		float amtToApplyPerTick = Mathf.Max(minDamagePerTick, stats.health / numTicks);
		
		while (doApplyDamage && stats.health > 0)
		{
			//send this to the target
			stats.OnDamage(amtToApplyPerTick, Vector3.down, WeaponType.Chemical);
			
			yield return tickYieldTime;
		}
	}
}
