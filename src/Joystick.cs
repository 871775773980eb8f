using UnityEngine;

/// <summary>
/// A touch thumbpad on its GUITexture. A finger that lands on the texture holds the pad until it
/// lifts; position is that finger's offset from the texture's centre, -1..1 on each axis. The
/// texture is hidden when the "show-thumbpads" setting is 0, and the pad still works.
/// </summary>
[RequireComponent(typeof(GUITexture))]
public class Joystick : MonoBehaviour
{
	public Vector2 position;

	private int fingerId = -1;
	private int tapCount;

	void Start()
	{
		if (PlayerPrefs.GetInt("show-thumbpads", 1) == 0)
			guiTexture.enabled = false;
	}

	void Update()
	{
		bool held = false;
		foreach (Touch touch in Input.touches)
		{
			bool lifted = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
			if (fingerId == -1 && touch.phase == TouchPhase.Began && guiTexture.HitTest(touch.position))
				fingerId = touch.fingerId;

			if (touch.fingerId == fingerId && !lifted)
			{
				Rect rect = guiTexture.GetScreenRect();
				Vector2 offset = touch.position - rect.center;
				position.x = Mathf.Clamp(offset.x / (rect.width * 0.5f), -1, 1);
				position.y = Mathf.Clamp(offset.y / (rect.height * 0.5f), -1, 1);
				tapCount = touch.tapCount;
				held = true;
			}
		}

		if (!held)
		{
			fingerId = -1;
			tapCount = 0;
			position = Vector2.zero;
		}
	}

	public bool IsFingerDown()
	{
		return fingerId != -1;
	}

	/// <summary>
	/// The holding finger's tap count, 0 while no finger holds the pad.
	/// </summary>
	public int TapCount { get { return tapCount; } }
}
