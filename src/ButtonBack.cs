/*
 * Calls the menu controller's Back when a press is released.
 */
using UnityEngine;

public class ButtonBack : MonoBehaviour
{
    public MenuController menuController;
    
    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            menuController.Back();
        }
    }
}
