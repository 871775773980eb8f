/*
 * Requests PlayHaven content each time any room is cleared, listening to the static Room event
 * only while enabled.
 */
using UnityEngine;

[RequireComponent(typeof(PlayHavenContentRequester))]
public class PlayHavenRoomClearedHandler : MonoBehaviour
{
	void OnEnable()
	{
		Room.OnRoomCleared += HandleRoomOnRoomCleared;
	}

	void OnDisable()
	{
		Room.OnRoomCleared -= HandleRoomOnRoomCleared;
	}

	void HandleRoomOnRoomCleared (Room room)
	{
		PlayHavenContentRequester requester = GetComponent<PlayHavenContentRequester>();
		requester.Request();
	}
}
