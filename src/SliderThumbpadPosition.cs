using UnityEngine;

/// <summary>
///  Manages the position of the touch screen thumbpad vs fire button
/// </summary>
[RequireComponent(typeof(UISlider))]
public class SliderThumbpadPosition : MonoBehaviour {
	public JoystickSizer joystickSizer;   // game thumbpad object to change
	private UISlider slider;              // the position slider control (holds all the update logic)
	private float sliderValue;            // current position value
	/// <summary>
	/// Counts slider callbacks. The thumbpad texture is shown only from the third call on, so the
	/// setup callbacks leave it hidden.
	/// </summary>
	private int init;                     // initial message
	
	private void Awake () {
		slider = GetComponent<UISlider>();   // holds all the logic
	}
	
	// Use this for initialization
	private void Start () {
		// Defaults to 0 when nothing is saved. OnDisable writes the same key.
		float position = PlayerPrefs.GetFloat("thumbpad-position", 0);	// set previous or default
		slider.sliderValue = position;
	}
	
	// slider calls back from here
	private void OnSliderChange(float sliderValue) {
		
		// make it so you see the draggable icon aka the thumbpad
		if (init > 1)
			joystickSizer.guiTexture.enabled = true;
		
		this.sliderValue = sliderValue;   // save value for later
		joystickSizer.Reposition(sliderValue);   // move the thumbpad & icon		
		init++;   // initial messages will come
	}
	
	// window was closed, so make thumbpad reset since it was hidden
	private void OnDisable() {		
		if (joystickSizer != null)
			joystickSizer.guiTexture.enabled = false;

		// The position is saved only when the window is disabled, not on every drag.
		PlayerPrefs.SetFloat("thumbpad-position", sliderValue);	// save for future use
        if( Debug.isDebugBuild )
            Debug.Log("thumbpad-position: " + sliderValue); 
	}
}
