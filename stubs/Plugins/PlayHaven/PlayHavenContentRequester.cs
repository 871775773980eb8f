// Stand-in for the PlayHaven ad service's content requester: a placement's request is written to the log,
// nothing is shown. GiveReward lets a host play the service granting a reward, which the requester passes
// to its object as "OnPlayHavenRewardGiven".
using UnityEngine;

public class PlayHavenContentRequester : MonoBehaviour
{
	public string placement;

	public void Request()
	{
		Debug.Log("PlayHaven: content request for placement '" + placement + "'");
	}

	/// <summary> Plays the service's part: grants a reward for this placement. </summary>
	public void GiveReward(PlayHaven.Reward reward)
	{
		Debug.Log("PlayHaven: reward " + reward.name + " x" + reward.quantity + " for placement '" + placement + "'");
		SendMessage("OnPlayHavenRewardGiven", reward, SendMessageOptions.DontRequireReceiver);
	}
}
