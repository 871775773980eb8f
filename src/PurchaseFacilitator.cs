using System.Collections;
using UnityEngine;

/// <summary>
/// The link to an app store's billing. A purchase is asked for with Purchase, which the caller runs as a
/// coroutine; the store's answer comes back through the static events.
/// </summary>
public abstract class PurchaseFacilitator
{
	public delegate void PurchaseHandler(string productId, string message);

	public static event PurchaseHandler OnPurchaseSuccessful;
	public static event PurchaseHandler OnPurchaseFailed;
	public static event PurchaseHandler OnPurchaseCancelled;

	/// <summary> Connects to the store's billing. </summary>
	public abstract void Initialize(object options);

	/// <summary> Whether this device may make purchases. </summary>
	public abstract bool IsBillingAvailable { get; }

	/// <summary> Asks the store to buy the product; ends when the store has answered. </summary>
	public abstract IEnumerator Purchase(string productId);

	protected static void PurchaseSucceeded(string productId, string message)
	{
		if (OnPurchaseSuccessful != null)
			OnPurchaseSuccessful(productId, message);
	}

	protected static void PurchaseFailed(string productId, string error)
	{
		if (OnPurchaseFailed != null)
			OnPurchaseFailed(productId, error);
	}

	protected static void PurchaseCancelled(string productId, string error)
	{
		if (OnPurchaseCancelled != null)
			OnPurchaseCancelled(productId, error);
	}
}
