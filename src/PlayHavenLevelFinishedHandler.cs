/*
 * Requests PlayHaven content from the required requester whenever LevelFinished runs.
 */
using UnityEngine;

[RequireComponent(typeof(PlayHavenContentRequester))]
public class PlayHavenLevelFinishedHandler : MonoBehaviour
{
	void LevelFinished()
	{
		PlayHavenContentRequester requester = GetComponent<PlayHavenContentRequester>();
		requester.Request();
	}
}
