/*
 * Calls the menu controller's LoadPlayHaven when a press is released.
 */
using UnityEngine;

public class ButtonPlayHaven : MonoBehaviour
{
    public MenuController menuController;

    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            menuController.LoadPlayHaven();
        }
    }
}
