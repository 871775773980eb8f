/*
 * Requests PlayHaven content when any collider enters this trigger, with no tag check; with
 * disableTriggerWhenActivated the collider is switched off so it fires once.
 */
using UnityEngine;

public class PlayHavenPlacementRequest : MonoBehaviour
{
	public bool disableTriggerWhenActivated;
	private PlayHavenContentRequester contentRequester;

	void Awake()
	{
		gameObject.layer = LayerMask.NameToLayer( "Player" );
		contentRequester = GetComponent<PlayHavenContentRequester>();
	}

	void OnTriggerEnter( Collider collider ) 
	{
		contentRequester.Request();

		if( disableTriggerWhenActivated )
		{
			transform.gameObject.collider.enabled = false;
		}
	}
}
