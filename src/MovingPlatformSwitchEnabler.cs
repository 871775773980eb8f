/*
 * Runs the platform only while its circuit is off: the off message enables the MovingPlatform and
 * the on message disables it.
 */
using UnityEngine;

[RequireComponent(typeof(MovingPlatform))]
public class MovingPlatformSwitchEnabler : MonoBehaviour {
	void OnCircuitTurnedOff() {
		MovingPlatform movingPlatform = GetComponent<MovingPlatform>();
		movingPlatform.enabled = true;
	}
	
	void OnCircuitTurnedOn() {
		MovingPlatform movingPlatform = GetComponent<MovingPlatform>();
		movingPlatform.enabled = false;
	}
}
