/*
 * Pauses through the HUD controller on press down rather than release.
 */
using UnityEngine;

public class ButtonPause : MonoBehaviour
{
    public HUDController hudController;
    
    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            this.hudController.Pause();
        }
    }
}
