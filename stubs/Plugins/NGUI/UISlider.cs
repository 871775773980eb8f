// Stand-in for NGUI's UISlider: keeps a value from 0 to 1 and sends "OnSliderChange" with it to its object
// when it starts and whenever it is set (the host sets it where a finger would drag the thumb).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	private float state = 1f;

	public float sliderValue
	{
		get { return state; }
		set
		{
			state = Mathf.Clamp01(value);
			SendMessage("OnSliderChange", state, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void Start()
	{
		sliderValue = state;
	}
}
