/*
 * On release, requests the more_games content if the content manager instance exists.
 */
using UnityEngine;

public class ButtonMoreGames : MonoBehaviour
{
	void OnPress( bool isPressed )
	{
		if( !isPressed )
		{
			var playHavenManager = PlayHavenManager.instance;
			if ( playHavenManager )
			{
				playHavenManager.ContentRequest("more_games");
			}
		}
	}
}
