using UnityEngine;

/// <summary>
/// Turns debug mode on when pressed; the menu reads it on its next start.
/// </summary>
public class DebugModeTrigger : MonoBehaviour
{
	public const string KEY_DEBUG_MODE = "debug-mode";

	private void OnPress(bool isPressed)
	{
		if (!isPressed)
		{
			PlayerPrefs.SetInt(KEY_DEBUG_MODE, 1);
			PlayerPrefs.Save();
		}
	}
}
