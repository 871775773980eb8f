/*
 * Requests PlayHaven content from the required requester whenever Killed runs.
 */
using UnityEngine;

[RequireComponent(typeof(PlayHavenContentRequester))]
public class PlayHavenEnemyKilledHandler : MonoBehaviour
{
	void Killed()
	{
		PlayHavenContentRequester requester = GetComponent<PlayHavenContentRequester>();
		requester.Request();
	}
}
