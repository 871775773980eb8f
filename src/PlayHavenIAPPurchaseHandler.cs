/*
 * Routes purchases presented by PlayHaven into VirtualGoodsManager and plays the attached audio,
 * if any, when a purchase succeeds. Both subscriptions are made in Awake, so both manager
 * instances must exist by then.
 */
using UnityEngine;

public class PlayHavenIAPPurchaseHandler : MonoBehaviour
{
	PlayHavenManager playHaven;
	VirtualGoodsManager vgm;
	
	void Awake()
	{
		vgm = VirtualGoodsManager.instance;
		playHaven = PlayHavenManager.instance;
		playHaven.OnPurchasePresented += HandlePlayHavenOnPurchasePresented;
		VirtualGoodsManager.OnPurchaseSuccessful += HandleVirtualGoodsManagerOnPurchaseSuccessful;
	}

	void HandleVirtualGoodsManagerOnPurchaseSuccessful (string productId)
	{
		if( audio != null )
		{
			audio.Play();
		}
	}

	//overriding Playhaven's handling of IAP purchase to send info through Virtual Goods
	void HandlePlayHavenOnPurchasePresented( int requestId, PlayHaven.Purchase purchase )
	{
		// The id is looked up as consumable, then non-consumable, then currency; the first match
		// picks the purchase call, and an id found in none is ignored.
		VirtualGoodsFramework.ConsumableProduct cp = vgm.FindConsumableProductById(purchase.productIdentifier);
		if(cp != null)
		{
			vgm.PurchaseConsumableProduct(purchase.productIdentifier, purchase);
			return;
		}
		VirtualGoodsFramework.NonConsumableProduct ncp = vgm.FindNonConsumableProductById(purchase.productIdentifier);
		if(ncp != null)
		{
			vgm.PurchaseNonConsumableProduct(purchase.productIdentifier, purchase);
			return;
		}
		VirtualGoodsFramework.VirtualCurrencyProduct cup = vgm.FindCurrencyProductById(purchase.productIdentifier);
		if( cup != null )
		{
			vgm.PurchaseCurrency(purchase.productIdentifier, purchase);
			return;
		}
	}
}
