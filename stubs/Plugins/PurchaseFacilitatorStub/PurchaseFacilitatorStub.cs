// Stand-in for the app store's billing. Billing is said to be available, but no purchase is ever paid:
// each one is answered, a frame later, as a failure.
using System.Collections;
using UnityEngine;

public class PurchaseFacilitatorStub : PurchaseFacilitator
{
	public override void Initialize(object options)
	{
		Debug.Log("Billing: stand-in connected");
	}

	public override bool IsBillingAvailable
	{
		get { return true; }
	}

	public override IEnumerator Purchase(string productId)
	{
		yield return null;
		Debug.Log("Billing: purchase of " + productId + " not paid");
		PurchaseFailed(productId, "PAYMENT NOT RECEIVED");
	}
}
