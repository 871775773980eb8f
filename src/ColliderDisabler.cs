/*
 * Turns off the assigned collider when DisableCollider runs, doing nothing if none is assigned.
 */
using UnityEngine;

public class ColliderDisabler : MonoBehaviour
{
	public Collider colliderToDisable;

	void DisableCollider()
	{
		if (colliderToDisable != null)
		{
			colliderToDisable.enabled = false;
		}
	}
}
