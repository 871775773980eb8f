/*
 * Requests PlayHaven content on every trigger entry, and when a reward arrives gives the virtual
 * good with the reward's name in the reward's quantity.
 */
using PlayHaven;
using UnityEngine;

public class PlayHavenPlacementWithRewardRequest : MonoBehaviour
{
	private PlayHavenContentRequester contentRequester;

	void Awake()
	{
		gameObject.layer = LayerMask.NameToLayer( "Player" );
		contentRequester = GetComponent<PlayHavenContentRequester>();
	}

	void OnTriggerEnter( Collider collider )
	{
		contentRequester.Request();
	}

	/// <summary>
	/// A reward with no matching good, or arriving with no VirtualGoodsManager, is dropped; the
	/// errors are logged only in debug builds.
	/// </summary>
	void OnPlayHavenRewardGiven( Reward reward )
	{
		VirtualGoodsManager vgm = VirtualGoodsManager.instance;
		if( vgm )
		{
			VirtualGoodsFramework.VirtualGood good = vgm.FindGoodByName( reward.name );
			if( good != null )
			{
				good.Give( reward.quantity );
				if( Debug.isDebugBuild ) Debug.Log( string.Format( "Reward given: item={0}, quanity={1}", reward.name, reward.quantity ));
			}
			else if( Debug.isDebugBuild )
			{
				Debug.LogError( "Unable to locate good with name = " + reward.name );
			}
		}
		else if( Debug.isDebugBuild )
		{
			Debug.LogError( "Unable to locate virtual goods manager" );
		}
	}
}
