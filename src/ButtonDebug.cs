/*
 * Opens the keypad through the menu controller when a press is released.
 */
using UnityEngine;

public class ButtonDebug : MonoBehaviour
{
    public MenuController menuController;
    
    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            this.menuController.Keypad();
        }
    }
}
