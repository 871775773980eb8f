using UnityEngine;

/// <summary>
/// A door that opens while the player is in its trigger and it is not locked. Open means the
/// blocker is disabled. Locking or unlocking sends OnLock / OnUnlock to the door and its children.
/// </summary>
public class DoorController : MonoBehaviour
{
	public Collider blocker;
	public bool locked = true;

	private bool playerInside;

	void Start()
	{
		IsLocked = locked;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			playerInside = true;
			if (!locked)
				blocker.enabled = false;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			playerInside = false;
			CloseDoor();
		}
	}

	public void CloseDoor()
	{
		blocker.enabled = true;
	}

	/// <summary>
	/// Locking closes the door; unlocking opens it when the player is inside.
	/// </summary>
	public bool IsLocked
	{
		get { return locked; }
		set
		{
			locked = value;
			if (locked)
				CloseDoor();
			else if (playerInside)
				blocker.enabled = false;

			BroadcastMessage(locked ? "OnLock" : "OnUnlock", SendMessageOptions.DontRequireReceiver);
		}
	}
}
