// Stand-in for the PlayHaven ad service's manager component. The service is not reached: each call is
// written to the log. PresentPurchase lets a host play the service presenting an in-app purchase.
using UnityEngine;

public class PlayHavenManager : MonoBehaviour
{
	public delegate void PurchasePresentedHandler(int requestId, PlayHaven.Purchase purchase);

	/// <summary> Raised when the service presents an in-app purchase to the player. </summary>
	public event PurchasePresentedHandler OnPurchasePresented;

	public string token;
	public string secret;
	public string tokenAndroid;
	public string secretAndroid;

	/// <summary> The scene's manager. </summary>
	public static PlayHavenManager instance { get; private set; }

	private void Awake()
	{
		instance = this;
	}

	public void OpenNotification()
	{
		Debug.Log("PlayHaven: open notification");
	}

	public void ContentRequest(string placement)
	{
		Debug.Log("PlayHaven: content request for placement '" + placement + "'");
	}

	/// <summary> Plays the service's part: presents a purchase to the listeners. </summary>
	public void PresentPurchase(int requestId, PlayHaven.Purchase purchase)
	{
		Debug.Log("PlayHaven: purchase presented: " + purchase.productIdentifier);
		if (OnPurchasePresented != null)
			OnPurchasePresented(requestId, purchase);
	}
}
