/*
 * Opens options through the menu controller when a press is released.
 */
using UnityEngine;

public class ButtonOptions : MonoBehaviour
{
    public MenuController menuController;
    
    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            menuController.Options();
        }
    }
}
