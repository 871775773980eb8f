/*
 * Deactivates any Player-tagged object that enters this trigger, together with its whole
 * hierarchy, after deactivateDelay seconds.
 */
using System.Collections;
using UnityEngine;

public class TriggerDeactivateCollider : MonoBehaviour
{
	public float deactivateDelay = 0.5f;
	
	private void OnTriggerEnter(Collider collider)
	{
		if ( collider.gameObject.tag == "Player" )
		{
			// The coroutine holds its own reference to the object, so each entry schedules a
			// separate deactivation.
			StartCoroutine(Deactivate(collider.gameObject));
		}
	}
	
	private IEnumerator Deactivate(GameObject go)
	{
		yield return new WaitForSeconds(deactivateDelay);
		//deactivated recursively in order to turn off stuff like physx collider and what not.
		go.SetActiveRecursively(false);
	}
}
