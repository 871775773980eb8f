using UnityEngine;

/// <summary>
/// The player's move animations; MoveAnimation takes its angles from here.
/// </summary>
public class PlayerAnimation : MonoBehaviour
{
	/// <summary>
	/// The direction's angle on the ground plane in degrees, 0 along +z and 90 along +x.
	/// </summary>
	public static float HorizontalAngle(Vector3 direction)
	{
		return Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
	}
}
