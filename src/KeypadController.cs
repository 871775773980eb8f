using UnityEngine;

/// <summary>
/// A keypad: its key buttons send their keys; digits are gathered until the enter key raises
/// OnKeypadSequenceEntered with them, and the reset key raises OnKeypadReset. Keys do nothing while it
/// is disabled.
/// </summary>
public class KeypadController : MonoBehaviour
{
	public delegate void KeypadSequenceHandler(KeypadController keypad, string sequence);
	public delegate void KeypadHandler(KeypadController keypad);

	public static event KeypadSequenceHandler OnKeypadSequenceEntered;
	public static event KeypadHandler OnKeypadReset;

	public const string KEY_ENTER = "enter";
	public const string KEY_RESET = "reset";

	private string sequence = string.Empty;

	/// <summary> Forgets the digits entered so far. </summary>
	public void ClearKeypad()
	{
		sequence = string.Empty;
	}

	/// <summary> A key was pressed: a digit, KEY_ENTER or KEY_RESET. </summary>
	public void PressKey(string key)
	{
		if (!enabled)
			return;

		if (key == KEY_ENTER)
		{
			if (OnKeypadSequenceEntered != null)
				OnKeypadSequenceEntered(this, sequence);
		}
		else if (key == KEY_RESET)
		{
			if (OnKeypadReset != null)
				OnKeypadReset(this);
		}
		else
			sequence += key;
	}
}
