using UnityEngine;

/// <summary>
/// Places its GUITexture along the bottom of the screen between a left and a right position; on
/// Start it applies the saved "thumbpad-position".
/// </summary>
[RequireComponent(typeof(GUITexture))]
public class JoystickSizer : MonoBehaviour
{
	public float margin = 20;	// pixels between the texture and the screen's edge

	void Start()
	{
		Reposition(PlayerPrefs.GetFloat("thumbpad-position", 0));
	}

	/// <summary>
	/// 0 puts the texture at the left position, 1 at the right one.
	/// </summary>
	public void Reposition(float position)
	{
		Rect inset = guiTexture.pixelInset;
		inset.x = Mathf.Lerp(margin, Screen.width - inset.width - margin, position);
		guiTexture.pixelInset = inset;
	}
}
