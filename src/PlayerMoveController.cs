using UnityEngine;

/// <summary>
/// Turns the move joystick's position into the motor's movement direction on the ground plane:
/// the pad's x along the world's x, its y along the world's z.
/// </summary>
[RequireComponent(typeof(FreeMovementMotor))]
public class PlayerMoveController : MonoBehaviour
{
	public Joystick moveJoystick;

	private FreeMovementMotor motor;

	void Awake()
	{
		motor = GetComponent<FreeMovementMotor>();
	}

	void Update()
	{
		Vector2 pad = moveJoystick.position;
		motor.movementDirection = new Vector3(pad.x, 0, pad.y);
	}
}
