using UnityEngine;

/// <summary>
/// Room Objects are objects specific to a room such as doors, or gifts, etc.
/// </summary>
public class RoomObject : MonoBehaviour
{
	/// <summary>
	/// The room this ojects is contained in.
	/// </summary>
	public Room room; 
	
	/// <summary>
    /// Room cannot be cleared if the objects are not destroyed.
	/// </summary>
	public bool mustBeDestroyed;
	
	public enum WhenToNotifyDestroyed { Disable, Destroy, Never };
	public WhenToNotifyDestroyed whenToNotifyDestroy;
	
	/// <summary>
	/// If true, this object automatically detects and sets one or more rooms that it is in. RoomObject needs to be childed under a room for this to work.
	/// </summary>
	public bool autoDetectRoomIfNecessary = true;
	
	/// <summary>
    /// Save from getting notified multiple times.
	/// </summary>
	[HideInInspector]
	public bool destroyedMessageAlreadySent;
	
    /// <summary>
    /// Auto detect the room this room is in when this room object is reset in editor.
    /// </summary>
	void Reset()
	{
		AutoDetectRoom();
	}
	
	/// <summary>
	/// Looks within radius 1 of the object. Every overlapping segment's room adds this object, but
	/// room keeps only the last one found.
	/// </summary>
	void AutoDetectRoom()
	{
		Collider[] colliders = Physics.OverlapSphere(transform.position, 1);
		
		foreach (Collider c in colliders)
		{
			RoomSegment roomSegment = c.gameObject.GetComponentInChildren<RoomSegment>();
			if (roomSegment != null)
			{
				room = roomSegment.Room;
				room.AddRoomObject(this);
			}
		}
	}
	
	/// <summary>
	/// Runs after every Awake, so rooms already have their segments and object lists.
	/// </summary>
	void Start ()
	{
        if (room == null && autoDetectRoomIfNecessary) // attempt to figure out which rooms this room object is in
        {
            AutoDetectRoom();
            if (Debug.isDebugBuild)
                Debug.LogWarning("room object had to locate it's own room");            
        }
		
		// Must come after any AddRoomObject, because the room ignores objects it does not list.
		if (room != null && mustBeDestroyed)
			room.ObjectMustBeDestroyed(this);
	}

	/// <summary>
	/// Tells the room this object is gone when it is disabled or destroyed, as whenToNotifyDestroy says.
	/// </summary>
	void OnDisable()
	{
		if (whenToNotifyDestroy == WhenToNotifyDestroyed.Disable && room != null)
			room.RoomObjectDestroyed(this);
	}

	void OnDestroy()
	{
		if (whenToNotifyDestroy == WhenToNotifyDestroyed.Destroy && room != null)
			room.RoomObjectDestroyed(this);
	}

	public Room Room
	{
		get
		{
			return room;
		}
		set
		{
			room = value;
		}
	}
}
