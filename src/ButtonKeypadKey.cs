using UnityEngine;

/// <summary>
/// A key of a keypad: sends its key (a digit, "enter" or "reset") to the KeypadController when released.
/// </summary>
public class ButtonKeypadKey : MonoBehaviour
{
    public KeypadController keypad;

    public string key;

    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            keypad.PressKey(key);
        }
    }
}
