using System;
using UnityEngine;

public class ArmoryStoreButton : MonoBehaviour
{
    public ArmoryStoreManager manager;

    /// <summary>
    /// Used to store the product identifier.
    /// </summary>
    [System.NonSerialized]
    public string productId;

    /// <summary>
    /// Used to store whether the product is a non-consumable.
    /// </summary>
    [System.NonSerialized]
    public bool nonConsumable;

    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            manager.BuyButtonPressed(this.productId, this.nonConsumable);
        }
    }
}
