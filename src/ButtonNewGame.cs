/*
 * Starts a new game through the menu controller when a press is released.
 */
using UnityEngine;

public class ButtonNewGame : MonoBehaviour
{
    public MenuController menuController;
    
    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            this.menuController.StartNewGame();
        }
    }
}
