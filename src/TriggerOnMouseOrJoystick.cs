/*
 * Turns the first Joystick's touch state into signals: mouseDownSignals once when a tap begins or
 * the component is enabled with a finger down, and mouseUpSignals on every frame without a tap.
 */
using UnityEngine;

public class TriggerOnMouseOrJoystick : MonoBehaviour {

	private bool isDown = false;
	public SignalSender mouseDownSignals;
	public SignalSender mouseUpSignals;
	
	private Joystick[] joysticks;
	void Start () {
		joysticks = FindObjectsOfType(typeof(Joystick)) as Joystick[];
	}
	
	/// <summary>
	/// Searches lazily because OnEnable runs before Start.
	/// </summary>
	Joystick[] Joysticks { get {
		if ( joysticks == null ) {
			joysticks = FindObjectsOfType(typeof(Joystick)) as Joystick[];
		}
		return joysticks;
	}}
	
	void OnEnable() {
		var found = Joysticks;
		
		if ( found != null && joysticks.Length > 0 && found[0].IsFingerDown() ) {
			mouseDownSignals.SendSignals(this);
		}
	}
	
	void Update() {
		var found = Joysticks;
		if ( found != null && joysticks.Length > 0 ) {
			if (!isDown &&  found[0].TapCount > 0 ) {
				mouseDownSignals.SendSignals(this);
				// The isDown latch makes the down signals fire once per tap.
				isDown = true;
			} else if ( found[0].TapCount <= 0 ) {
				mouseUpSignals.SendSignals(this);
				isDown = false;
			}
		}
	}
}
