/*
 * Pairs a clip with its movement velocity; Init flattens the velocity to the horizontal plane,
 * then derives speed and heading angle from it.
 */
using UnityEngine;

[System.Serializable]
public class MoveAnimation {
	public AnimationClip clip;
	public Vector3 velocity;
	public bool currentBest = false;

	[HideInInspector]
	public float speed;
	[HideInInspector]
	public float angle;
	
	private float weight;
	
	public void Init() {
		velocity.y = 0;
		speed = velocity.magnitude;
		angle = PlayerAnimation.HorizontalAngle(velocity);
	}
}
