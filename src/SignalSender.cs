using UnityEngine;

[System.Serializable]
public class SignalSender
{
	public bool onlyOnce;
	public ReceiverItem[] receivers;
	
	bool hasFired;
	
	/// <summary>
    /// Signals the receivers.
	/// </summary>
	/// <param name='sender'>
	/// I don't know why, but SendMessage does not preserve the object in which it is called, so instead, I must pass in a reference to the object in order to wait.
	/// </param>
	public void SendSignals(MonoBehaviour sender)
	{
		// With onlyOnce, every call after the first does nothing.
		if (!onlyOnce || (onlyOnce && !hasFired))
		{
			for (int i = 0; i < receivers.Length; i++)
			{
				// The coroutines run on sender, so they stop if its GameObject is destroyed or
				// deactivated.
				sender.StartCoroutine(receivers[i].SendWithDelay(sender));
			}
			
			hasFired = true;
		}
	}
}
