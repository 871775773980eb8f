using UnityEngine;

/// <summary>
/// Sends a message when this instance starts (after the first update is called). Wakes up a room, or can be used for reseting health and weapons.
/// </summary>
public class SendSignalOnStart : MonoBehaviour 
{
	public Room room;
	public string message;
	
	RoomLinks links;

	/// <summary>
	/// room must be set. Every listener of the room gets the message once, and Broadcast listeners
	/// also get the room.
	/// </summary>
	void Start()
	{
		links = room.GetComponent<RoomLinks>();
		if (links)
		{
			foreach (RoomLinks.Listener listener in links.listeners)
				listener.Send(message, room);
	    }
	}
}
