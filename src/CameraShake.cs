/*
 * Shakes this transform's local position around where it stood when the shake began. The shake
 * lasts shakeTime seconds within a sphere of radius shakeDistance, both multiplied by the scale. A
 * new request is ignored while one is running.
 */
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour {
	
	public float shakeTime;
	public float shakeDistance;
	public float distanceSensitivity = 10;
	
	private bool isShaking;

	public void ShakeNow() {
		if (isShaking)
			return;

		StartCoroutine(Shake(1));
	}

	public void ShakeNow(Vector3 sourcePosition) {
		if (isShaking)
			return;

		// Shakes at full scale only if the source is within distanceSensitivity units (10 by
		// default) of this object.
		if (Vector3.Distance(sourcePosition, transform.position) <= distanceSensitivity)
			StartCoroutine(Shake(1));
	}
	
	public void ShakeNowScaled(float magnitudeScale) {
		if (isShaking)
			return;

		StartCoroutine(Shake(magnitudeScale));
	}
	
	private IEnumerator Shake(float magnitudeScale) {
		isShaking = true;
		float startTime = Time.time;
		Vector3 restPosition = transform.localPosition;
		// With shakeTime 0.5 and scale 2 the shake lasts 1 second.
		while (Time.time < startTime + shakeTime * magnitudeScale) {
			transform.localPosition = restPosition + Random.insideUnitSphere * (shakeDistance * magnitudeScale);
			yield return null;
		}
		transform.localPosition = restPosition;
		isShaking = false;
	}
	
}
