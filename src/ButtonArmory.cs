/*
 * Opens the armory through the menu controller when a press is released.
 */
using UnityEngine;

public class ButtonArmory : MonoBehaviour
{
    public MenuController menuController;
    
    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            this.menuController.Armory();
        }
    }
}
