/*
 * Cycles the HUD weapon forward as soon as it is pressed, not on release.
 */
using UnityEngine;

public class ButtonCycleWeapon : MonoBehaviour
{
    public HUDController hudController;
    
    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            this.hudController.CycleWeaponForward();
        }
    }
}
