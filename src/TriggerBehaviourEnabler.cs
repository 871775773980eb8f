/*
 * When any collider enters this box trigger, sets the enabled flag of the listed behaviours to
 * direction, skipping missing ones and those on inactive objects. With disableAfterUse set, it
 * then turns off its own collider and its siblings' colliders so the group fires only once. When
 * selected in the editor, it draws yellow lines to its targets and magenta lines and spheres to
 * its siblings.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TriggerBehaviourEnabler : MonoBehaviour
{
	public Behaviour[] behaviours;
	public bool direction = true;// toggle
	public bool disableAfterUse = true;
	public TriggerBehaviourEnabler[] siblings;
	
	private void Reset()
	{
		//create a trigger collider behaviour
		collider.isTrigger = true;
		// Reset runs when the component is added or reset in the editor, making the box a trigger
		// on the Player layer.
		gameObject.layer = LayerMask.NameToLayer("Player");
		
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		foreach (Behaviour behaviour in behaviours)
		{
			if ( behaviour != null					&&
				 behaviour.gameObject != null		&&
				 behaviour.gameObject.active	== true )
			{
				behaviour.enabled = direction;
			}
		}
		
		if (disableAfterUse == true)
		{
			gameObject.collider.enabled = false;
			foreach(TriggerBehaviourEnabler sibling in siblings)
			{
				if (sibling != null)
				{
					sibling.collider.enabled = false;
				}
			}
		}
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		foreach(Behaviour behaviour in behaviours)
		{
			if (behaviour != null)
			{
				Gizmos.DrawLine(transform.position, behaviour.gameObject.transform.position);
			}
		}
		
		Gizmos.color = Color.magenta;
		foreach (TriggerBehaviourEnabler sibling in siblings)
		{
			if (sibling != null)
			{
				Gizmos.DrawLine(transform.position, sibling.transform.position);
				Gizmos.DrawSphere(sibling.transform.position, 0.5f);
			}
		}
	}
}
