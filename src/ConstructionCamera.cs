using UnityEngine;

/**
 * Rotates main camera to the desired orientation when application is not playing
 * */
[RequireComponent(typeof(Camera)), ExecuteInEditMode]
public class ConstructionCamera : MonoBehaviour {
	
	public Vector3 playerRotation;
	public float height;
	
	void Awake() {
		if (Application.isPlaying) {
			enabled = false;
			camera.enabled = false;
		}
	}
	
	void Update() {
		transform.eulerAngles = playerRotation;
		
		Vector3 pos = transform.position;
		pos.y = height;
		transform.position = pos;
	}
	
}
