/*
 * On release, sends the named message to the HUD controller's GameObject; an empty name does
 * nothing.
 */
using UnityEngine;

public class ButtonDismiss : MonoBehaviour
{
    public HUDController hudController;

    public string dismissMessage;

    private void OnPress(bool isPressed)
    {
        if (!isPressed && dismissMessage.Length > 0)
        {
            this.hudController.SendMessage(this.dismissMessage);
        }
    }
}
