using UnityEngine;

/// <summary>
/// Moves its object along movementDirection at walkingSpeed and turns it to face the way it moves.
/// </summary>
public class FreeMovementMotor : MonoBehaviour
{
	public Vector3 movementDirection;
	public float walkingSpeed = 5;
	public float turningSmoothing = 10;

	void Update()
	{
		Vector3 direction = movementDirection;
		if (direction == Vector3.zero)
			return;
		if (direction.sqrMagnitude > 1)
			direction.Normalize();

		transform.position += direction * (walkingSpeed * Time.deltaTime);
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), turningSmoothing * Time.deltaTime);
	}
}
