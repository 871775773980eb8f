// Stand-in for NGUI's UIButton: a button takes taps while its collider is enabled.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	/// <summary> Whether the button takes taps: its collider's enabled flag. </summary>
	public bool isEnabled
	{
		get
		{
			Collider c = collider;
			return c != null && c.enabled;
		}
		set
		{
			Collider c = collider;
			if (c != null)
				c.enabled = value;
		}
	}
}
