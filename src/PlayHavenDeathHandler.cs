/*
 * Requests PlayHaven content on every player death. It subscribes to the player's Stats.OnDied at
 * Start and unsubscribes from that same Stats when destroyed; with no player or Stats at Start it
 * never subscribes.
 */
using UnityEngine;

[RequireComponent(typeof(PlayHavenContentRequester))]
public class PlayHavenDeathHandler : MonoBehaviour
{
	private Stats stats;

	void Start()
	{
		Player player = Player.Instance;
		if( player != null )
		{
			stats = player.Stats;
			if( stats != null )
			{
				stats.OnDied += OnPlayerDied;
			}
		}
	}

	void OnDestroy()
	{
		if( stats != null )
		{
			stats.OnDied -= OnPlayerDied;
		}
	}
	
	void OnPlayerDied( Stats stats )
	{
		PlayHavenContentRequester requester = GetComponent<PlayHavenContentRequester>();
		requester.Request();
	}
}
