/*
 * Moves the platform back and forth between its starting position and the destination, and parents
 * the root of an object entering its trigger so that object rides along until it leaves.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour {
    public float speed = 1f;
    public Transform destination;
    Vector3 origin, vector, curPos;
    bool fromOrigin;
    float lerpTime;

    void OnTriggerEnter(Collider other) {
        if (rider == null) {
            rider = other.transform.root;
            rider.parent = transform;
        }
    }

    void OnTriggerExit(Collider other) {
        if (rider != null) {
            rider.transform.parent = null;
            rider = null;
        }
    }
		
    void Awake () {
        fromOrigin = true;
        origin = transform.position;
    }
	
	public void SnapToOrigin() {
		transform.position = origin;
		fromOrigin = true;
	}
	
	public void SnapToDestination() {
		transform.position = destination.position;
		fromOrigin = false;
	}

    Transform rider;

    void Update () {
        Vector3 target = fromOrigin ? destination.position : origin;
        curPos = transform.position;
        // Each frame closes deltaTime / speed of the remaining gap, so a larger speed is slower:
        // at speed 1 and 60 fps, about 1/60 of the gap per frame.
        transform.position = Vector3.Lerp(curPos, target, Time.deltaTime / speed);

        if (Vector3.Distance(curPos, target) < 0.05f) {
            fromOrigin = !fromOrigin;
        }
    }
}
