/*
 * Requests PlayHaven content whenever any Armory runs out of ammo; the static subscription follows
 * OnEnable and OnDisable, so a disabled handler stays silent.
 */
using UnityEngine;

[RequireComponent(typeof(PlayHavenContentRequester))]
public class PlayHavenOutOfAmmoHandler : MonoBehaviour
{
	void OnEnable()
	{
		Armory.OnRanOutOfAmmo += OnRanOutOfAmmo;
	}

	void OnDisable()
	{
		Armory.OnRanOutOfAmmo -= OnRanOutOfAmmo;
	}

	void OnRanOutOfAmmo()
	{
		PlayHavenContentRequester requester = GetComponent<PlayHavenContentRequester>();
		requester.Request();
	}
}
