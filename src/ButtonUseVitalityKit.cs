using UnityEngine;

/// <summary>
/// Uses one vitality kit of its type on press. It keeps a three-digit count label current,
/// including after pickups, and enables the button only while kits remain.
/// </summary>
public class ButtonUseVitalityKit : MonoBehaviour
{
    public VitalityKitType type;

    public string productId;

    public UIButton quantityButton;

    public UILabel quantityLabel;

    public AudioClip clip;

    Player player;

    private void Start()
    {
        this.player = Player.Instance;
        // Subscribed in Start and removed in OnDestroy, so the static pickup event lets go of this
        // object when it is destroyed.
        InventoryItem.OnInventoryItemPickedUp += HandleInventoryItemOnInventoryItemPickedUp;
    }

    private void OnDestroy()
    {
        InventoryItem.OnInventoryItemPickedUp -= HandleInventoryItemOnInventoryItemPickedUp;
    }

    void HandleInventoryItemOnInventoryItemPickedUp(string itemId, int quantity)
    {
        // d3 pads the count to three digits, so 7 shows as 007.
        this.quantityLabel.text = string.Format("{0:d3}", this.player.KitQuantity(this.type));
        EvaluateDisableButton();
    }

    private void OnPress(bool isPressed)
    {
        // The player may not be cached yet if Start has not run, so it is fetched here as well.
        if (this.player == null)
        {
            this.player = Player.Instance;
        }

        if (isPressed && !this.player.Stats.dead)
        {
            int qty = this.player.KitQuantity(this.type);

            // Check if we have kits left.
            if (qty > 0)
            {
                // Play kit audio.
                if (clip)
                {
                    NGUITools.PlaySound(clip, 1f, 1f);
                }

                this.player.UseKit(this.type);

                this.quantityLabel.text = string.Format("{0:d3}", this.player.KitQuantity(this.type));

                // Invoked by method name after a quarter second, so renaming EvaluateDisableButton
                // breaks this delayed check.
                Invoke("EvaluateDisableButton", 0.25f);
            }
            else
            {
                EvaluateDisableButton();
            }
        }
    }

    void EvaluateDisableButton()
    {
        this.quantityButton.isEnabled = (this.player.KitQuantity(this.type) > 0);
    }
}
