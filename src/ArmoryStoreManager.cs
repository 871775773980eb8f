/*
 * Builds a scrolling store list from the virtual goods catalogue and runs the purchase flow around
 * it. Start clones one template row per product, stacks the rows downward and skips
 * non-consumables already owned. A row's button calls BuyButtonPressed, which starts a purchase
 * and swaps the store view for a status panel. Purchase callbacks write the outcome to the status
 * label and run HideStatusPanel, which swaps the views back after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VirtualGoodsFramework;

public class ArmoryStoreManager : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;

    /// <summary>
    /// Template row, cloned once per product in Start and then destroyed. It must carry an
    /// ArmoryStoreItem whose button has an ArmoryStoreButton.
    /// </summary>
    public GameObject referenceItem;

    public float itemHeight;

    public float itemSpacing;

    /// <summary>
    /// Local Y of the first row; each later row sits itemHeight + itemSpacing lower.
    /// </summary>
    public float itemStartY;

    public AudioSource buyAudioSource;

    public UIButton backButton;

    /// <summary>
    /// In this class these sets are only switched on: a purchase enables store-hide and
    /// status-show, and HideStatusPanel enables status-hide and store-show.
    /// </summary>
    public MonoBehaviour[] storeHideBehaviours;

    public MonoBehaviour[] storeShowBehaviours;

    public MonoBehaviour[] statusHideBehaviours;

    public MonoBehaviour[] statusShowBehaviours;

    public UILabel statusLabel;

    private VirtualGoodsManager vgm;

    private List<ArmoryStoreItem> items = new List<ArmoryStoreItem>(32);

    /// <summary>
    /// In the editor only the facilitator's success event is wired; on device the manager's
    /// success, cancel and fail events are wired instead.
    /// </summary>
    private void Awake()
    {
        this.vgm = VirtualGoodsManager.instance;
        
        if (Application.isEditor)
        {
           PurchaseFacilitator.OnPurchaseSuccessful += HandlePurchaseFacilitatorOnPurchaseSuccessful;
        }
        else
        {
            VirtualGoodsManager.OnPurchaseSuccessful += OnPurchaseSuccessful;
            VirtualGoodsManager.OnPurchaseCancelled += OnPurchaseCancelled;
            VirtualGoodsManager.OnPurchaseFailed += OnPurchaseFailed;
        }
    }

    /// <summary>
    /// Follows the same branch as Awake so each handler added there is removed, and the static
    /// events stop holding this destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        if (Application.isEditor)
        {
            PurchaseFacilitator.OnPurchaseSuccessful -= HandlePurchaseFacilitatorOnPurchaseSuccessful;
        }
        else
        {
            VirtualGoodsManager.OnPurchaseSuccessful -= OnPurchaseSuccessful;
            VirtualGoodsManager.OnPurchaseCancelled -= OnPurchaseCancelled;
            VirtualGoodsManager.OnPurchaseFailed -= OnPurchaseFailed;
        }
    }

    /// <summary>
    /// Called by Unity when the script is first enabled.
    /// </summary>
    private void Start()
    {
        // Without a goods manager no rows are built and the template row stays in the scene.
        if (this.vgm == null)
        {
            return;
        }

        // Reset before adding rows and again at the end, so the scroll position matches the
        // finished list.
        this.draggablePanel.ResetPosition();

        float curY = this.itemStartY;

        // Add non-consumable items.
        foreach (NonConsumableProduct product in this.vgm.nonConsumableProducts)
        {
            VirtualGood good = this.vgm.FindGoodByName(product.goodId);
            // A non-consumable with quantity above zero is already owned, so it gets no row and
            // takes no vertical slot.
            if (good.quantity > 0)
            {
                continue;
            }

            // Add a new item to the list.
            var go = Instantiate(this.referenceItem, Vector3.zero, Quaternion.identity) as GameObject;
            go.name = product.productId;
            go.transform.parent = this.draggablePanel.transform;
            go.transform.localPosition = new Vector3(0f, curY, 0f);
            go.transform.localScale = Vector3.one;

            // Rows step down by itemHeight + itemSpacing: with start 100, height 80 and spacing
            // 10, the rows sit at 100, 10 and -80.
            curY -= (this.itemHeight + this.itemSpacing);

            ArmoryStoreItem item = go.GetComponent<ArmoryStoreItem>();
            item.productId = product.productId;
            item.titleLabel.text = product.displayName;
            item.descriptionLabel.text = product.description;
            item.iconSprite.spriteName = string.Format("item-{0}", product.goodId);
            var sprite = item.iconSprite.sprite;
            var rect = sprite.outer;
            // The icon is scaled to its sprite's outer rect, so it displays at the sprite's pixel
            // size.
            item.iconSprite.transform.localScale = new Vector3(rect.width, rect.height, 1f);

            var itemButton = item.button.GetComponent<ArmoryStoreButton>();
            itemButton.productId = product.productId;
            // Only non-consumable rows set this flag; consumable buttons keep the default false,
            // which selects the consumable purchase call.
            itemButton.nonConsumable = true;

            item.buttonLabel.text = string.Format("BUY\n{0}", product.realLifePrice);

            // Add to the collection of items for interaction.
            this.items.Add(item);
        }


        // Add consumable items.
        foreach (ConsumableProduct product in this.vgm.consumableProducts)
        {
            // Add a new item to the list.
            var go = Instantiate(this.referenceItem, Vector3.zero, Quaternion.identity) as GameObject;
            go.name = product.productId;
            go.transform.parent = this.draggablePanel.transform;
            go.transform.localPosition = new Vector3(0f, curY, 0f);
            go.transform.localScale = Vector3.one;

            curY -= (this.itemHeight + this.itemSpacing);

            ArmoryStoreItem item = go.GetComponent<ArmoryStoreItem>();
            item.productId = product.productId;
            item.titleLabel.text = product.displayName;
            item.descriptionLabel.text = product.description;
            // Multi-good packs share one icon; single goods use the item- prefix with their good
            // id.
            item.iconSprite.spriteName = product.isMulti ? "survivalkit" : string.Format("item-{0}", product.goodId);
            var sprite = item.iconSprite.sprite;
            var rect = sprite.outer;
            item.iconSprite.transform.localScale = new Vector3(rect.width, rect.height, 1f);

            var itemButton = item.button.GetComponent<ArmoryStoreButton>();
            itemButton.productId = product.productId;

            item.buttonLabel.text = string.Format("BUY\n{0}", product.realLifePrice);

            // Add to the collection of items for interaction.
            this.items.Add(item);
        }

        // Remove the sample item.
        DestroyImmediate(this.referenceItem);

        this.draggablePanel.ResetPosition();
    }

    /// <summary>
    /// Turns input on or off for every row by toggling each collider listed on its ArmoryStoreItem;
    /// the rows stay visible.
    /// </summary>
    public void Show(bool show)
    {
        foreach (ArmoryStoreItem item in this.items)
        {
            foreach (var collider in item.colliders)
            {
                collider.enabled = show;
            }
        }
    }

    /// <summary>
    /// Both branches disable back and show the status panel. With billing available, the panel
    /// stays until a purchase callback runs HideStatusPanel; without billing, it hides itself after
    /// the delay.
    /// </summary>
    public void BuyButtonPressed(string productId, bool nonConsumable)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("buy button pressed: " + productId);
        }

        if (this.vgm.IsBillingAvailable)
        {
            if (nonConsumable)
            {
                this.vgm.PurchaseNonConsumableProduct(productId);
            }
            else
            {
                this.vgm.PurchaseConsumableProduct(productId);
            }

            this.backButton.isEnabled = false;
            this.statusLabel.text = "PURCHASE IN PROGRESS\n\n...PLEASE WAIT...";
            foreach (var b in this.storeHideBehaviours)
            {
                b.enabled = true;
            }

            foreach (var b in this.statusShowBehaviours)
            {
                b.enabled = true;
            }
        }
        else
        {
            this.backButton.isEnabled = false;
            this.statusLabel.text = "YOU ARE NOT AUTHORIZED TO MAKE IN-APP PURCHASES ON THIS DEVICE. PLEASE CHECK YOUR ACCOUNT SETTINGS.";
            foreach (var b in this.storeHideBehaviours)
            {
                b.enabled = true;
            }

            foreach (var b in this.statusShowBehaviours)
            {
                b.enabled = true;
            }

            this.StartCoroutine(this.HideStatusPanel());
        }
    }

    /// <summary>
    /// Adapter for the editor facilitator event: drops the message and runs the normal success
    /// path.
    /// </summary>
    private void HandlePurchaseFacilitatorOnPurchaseSuccessful(string productId, string message)
    {
        this.OnPurchaseSuccessful(productId);
    }

    private void OnPurchaseSuccessful(string productId)
    {
        // Play buy sound.
        buyAudioSource.Play();

        // For a non-consumable, the first row with a matching id gets a disabled button labelled
        // OWNED; consumable rows stay buyable.
        if (this.vgm.IsNonConsumable(productId))
        {
            // Disable the button.
            foreach (ArmoryStoreItem item in this.items)
            {
                if (item.productId == productId)
                {
                    item.button.isEnabled = false;
                    item.buttonLabel.text = "OWNED";
                    break;
                }
            }
        }

        this.statusLabel.text = "PURCHASE SUCCESSFUL!";

        this.StartCoroutine(this.HideStatusPanel());
    }

    private void OnPurchaseFailed(string error)
    {
        this.statusLabel.text = "PURCHASE FAILED\n\n" + error;

        this.StartCoroutine(this.HideStatusPanel());
    }

    /// <summary>
    /// Waits two seconds so the outcome can be read, then enables the status-hide and store-show
    /// sets.
    /// </summary>
    private IEnumerator HideStatusPanel()
    {
        yield return new WaitForSeconds(2f);

        foreach (var b in this.statusHideBehaviours)
        {
            b.enabled = true;
        }

        foreach (var b in this.storeShowBehaviours)
        {
            b.enabled = true;
        }

        // Only enabled buttons get their collider back; a row disabled as OWNED keeps whatever
        // collider state it had.
        foreach (var button in this.draggablePanel.GetComponentsInChildren<UIButton>())
        {
            if (button.isEnabled)
            {
                button.collider.enabled = true;
            }
        }

        this.backButton.isEnabled = true;
    }

    /// <summary>
    /// Cancellation shows a fixed message and ignores the error text passed in.
    /// </summary>
    private void OnPurchaseCancelled(string error)
    {
        this.statusLabel.text = "PURCHASE CANCELLED";

        this.StartCoroutine(this.HideStatusPanel());
    }
}
