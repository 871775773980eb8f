/*
 * Sends signals when a matching collider enters this trigger and exitSignals when one leaves.
 * Entry and exit use the same filter: the Player tag when triggerOnPlayer is set, otherwise any
 * tag listed in otherTriggerTags.
 */
using UnityEngine;

public class TriggerSignalSender : MonoBehaviour
{
	public string[] otherTriggerTags;
	public SignalSender signals;
	public SignalSender exitSignals;
	public bool triggerOnPlayer = true;
	
	private void OnTriggerEnter(Collider collider)
	{
		// check for player
		bool foundCompatibleType = false;
		// The tag list is still checked for non-player colliders when triggerOnPlayer is on, and a
		// Player tag listed there still matches when it is off.
		if (triggerOnPlayer && collider.gameObject.tag == "Player")
		{
			foundCompatibleType = true;
		}
		else
		{
			// check for any special objects interested in this signal
			foreach (string tag in otherTriggerTags)
			{
				if (collider.gameObject.tag == tag)
				{
					foundCompatibleType = true;
					break;
				}
			}
		}
		
		if (foundCompatibleType == true)
		{
			signals.SendSignals(this);
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		// check for player
		bool foundCompatibleType = false;
		if (triggerOnPlayer && collider.gameObject.tag == "Player")
		{
			foundCompatibleType = true;
		}
		else
		{
			// check for any special objects interested in this signal
			foreach (string tag in otherTriggerTags)
			{
				if (collider.gameObject.tag == tag)
				{
					foundCompatibleType = true;
					break;
				}
			}
		}
		
		if (foundCompatibleType == true)
		{
			exitSignals.SendSignals(this);
		}
	}
}
