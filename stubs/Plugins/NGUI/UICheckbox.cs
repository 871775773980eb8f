// Stand-in for NGUI's UICheckbox: a tap released on it toggles it, and each setting of isChecked sends
// "OnActivate" with the new value to its object.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	private bool state;

	public bool isChecked
	{
		get { return state; }
		set
		{
			state = value;
			SendMessage("OnActivate", value, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnPress(bool isPressed)
	{
		if (!isPressed)
			isChecked = !isChecked;
	}
}
