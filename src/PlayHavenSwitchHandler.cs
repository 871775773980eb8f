/*
 * Requests PlayHaven content whenever any switch is toggled off; turning one on is ignored, and
 * the listener is active only while enabled.
 */
using UnityEngine;

[RequireComponent(typeof(PlayHavenContentRequester))]
public class PlayHavenSwitchHandler : MonoBehaviour
{
	void OnEnable()
	{
		Switch.OnSwitchToggled += OnSwitchToggled;
	}

	void OnDisable()
	{
		Switch.OnSwitchToggled -= OnSwitchToggled;
	}

	void OnSwitchToggled( Switch s, bool on )
	{
		if( on == false )
		{
			PlayHavenContentRequester requester = GetComponent<PlayHavenContentRequester>();
			requester.Request();
		}
	}
}
