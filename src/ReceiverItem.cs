using UnityEngine;
using System.Collections;

/// <summary>
/// One receiver of a SignalSender: the action is sent to the receiver after the delay.
/// </summary>
[System.Serializable]
public class ReceiverItem
{
	public GameObject receiver;
	public string action = "OnSignal";
	public float delay;

	/// <summary>
	/// Waits the delay, then sends the action to the receiver. Runs as a coroutine of sender.
	/// </summary>
	public IEnumerator SendWithDelay(MonoBehaviour sender)
	{
		if (delay > 0)
			yield return new WaitForSeconds(delay);

		if (receiver)
			receiver.SendMessage(action);
	}
}
