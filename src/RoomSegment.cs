using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class RoomSegment : MonoBehaviour 
{
	protected Room room; // The roomController this room segment is under. If this segment is the only room, it is a self referential pointer.

    /// <summary>
    /// Cache the boxCollider for efficiency.
    /// </summary>
	protected BoxCollider box;

    /// <summary>
    /// Should NPCs be deleted as they exit the area?
    /// </summary>
	public bool removeNonPlayersOnExit = true;

    /// <summary>
    /// Setup the layers and find RoomObjects in our children.
    /// </summary>
	public virtual void Reset ()
	{
		// A trigger reports entries and exits without blocking movement.
		collider.isTrigger = true;
		collider.gameObject.layer = LayerMask.NameToLayer("Player");

		// Room.Reset sets room before calling this, so children of a segment join the owning room.
		if (room != null)
		{
			// add room objects that are children of a room segment to the room the room segment belongs to.
			foreach (Transform child in transform)
			{
				RoomObject obj = child.GetComponent<RoomObject>();
				if (obj != null)
					room.AddRoomObject(obj);
			}
		}
	}
	
	void Awake()
	{
		box = (BoxCollider)collider;
    }

    /// <summary>
    /// The center of the segment in world coordinates.
    /// </summary>
	public Vector3 Center
	{
		get
		{            
			// Awake does not run in the editor, so the box is fetched here when missing.
			if (box == null)
				box = (BoxCollider)collider;	
			
			// Rotation and scale are ignored: position (10,0,0) with box center (0,1,0) gives
			// (10,1,0).
			return transform.position + box.center;
		}
    }

    /// <summary>
    /// The room this segment belongs to.
    /// </summary>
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
	
	/// <summary>
	/// room must be set before the first trigger, since every event is forwarded to it.
	/// </summary>
	protected virtual void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "Player")
		{
			room.OnPlayerEnter(collider.gameObject);
		}
		
	}

	protected virtual void OnTriggerExit(Collider collider)
	{
		if (collider.tag == "Player")
		{
			room.OnPlayerExit(collider.gameObject);
		}
		else if (removeNonPlayersOnExit)
		{
			RoomObject obj = collider.gameObject.GetComponent<RoomObject>();
			if (obj != null)
				room.OnNonPlayerExit(obj);
		}
	}
}
