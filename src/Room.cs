/*
 * Groups trigger boxes into one room: each RoomSegment forwards player entry and exit to its Room,
 * which counts overlapping contacts so the room sees one enter and one exit. Room objects and
 * RoomLinks listeners get messages as the player approaches, enters, exits and leaves. Objects
 * flagged mustBeDestroyed raise numAlive as they start; each one destroyed, disabled or leaving
 * lowers it, and reaching zero announces the room cleared and ends the encounter. Reset collects
 * segments and room objects, and Awake wires segments back to the room.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(RoomLinks))]
public class Room : RoomSegment
{
    public delegate void RoomEventHandler(Room room);

    /// <summary>
    /// Sent out when room cleared and destroyed.
    /// </summary>
    static public event RoomEventHandler OnRoomCleared;

    public bool disableOnExitIfCleared;
    public List<RoomSegment> segments;
    public List<RoomObject> roomObjects;
    public bool silent;

    RoomLinks links;

    /// <summary>
    /// Count of mustBeDestroyed objects still standing; the room is cleared when it returns to
    /// zero.
    /// </summary>
    int numAlive;

    /// <summary>
    /// Number of segment contacts the player holds; inside two overlapping segments it is 2, and
    /// OnPlayerExitedRoom waits until both are left.
    /// </summary>
    int playerInteractionCnt;
    /// <summary>
    /// True from the first entry until clearing, so re-entering an uncleared room does not resend
    /// OnPlayerEnteredRoom.
    /// </summary>
    bool encounterActive;

    void Awake()
    {
        links = GetComponent<RoomLinks>();

        // RoomSegment.room is protected and so not serialized by Unity; the links made in Reset
        // are restored here.
        for (int i = 0; i < segments.Count; i++)
            segments[i].Room = this;
        
        // must happen here and not in start
        for (int i = 0; i < roomObjects.Count; i++)
            if (roomObjects[i] != null)
                roomObjects[i].SendMessage("OnRoomAwake", this, SendMessageOptions.DontRequireReceiver);
    }

    public override void Reset()
    {
        roomObjects.Clear();

        collider.isTrigger = true;
        collider.gameObject.layer = LayerMask.NameToLayer("Player");

        segments = new List<RoomSegment>();

        // GetComponentsInChildren includes this Room's own component, hence the skip; Room is set
        // before segment.Reset so the segment adds its child objects to this room.
        foreach (RoomSegment segment in GetComponentsInChildren<RoomSegment>())
        {
            if (segment != this)
            {
                segment.Room = this;
                segments.Add(segment);
                segment.Reset();
            }
        }

        if (segments.Count == 0)
        {
            // room is not subdivided

            room = this;
            // room must point here before base.Reset, which adds child RoomObjects only when room
            // is set.
            base.Reset();
            segments.Add(this);
        }
        else
        {
            // add room objects that are direct descendents and activated, otherwise ignore
            foreach (Transform child in transform)
            {
                RoomObject obj = child.GetComponent<RoomObject>();
                if (obj != null && obj.enabled)
                    AddRoomObject(obj);
            }
        }
    }   

    protected override void OnTriggerEnter(Collider collider)
    {
        for (int i = 0; i < roomObjects.Count; i++)
            if (roomObjects[i] != null)
                roomObjects[i].SendMessage("OnPlayerAboutToEnterRoom", SendMessageOptions.DontRequireReceiver);

        foreach (RoomLinks.Listener listener in links.listeners)
            listener.Send("OnPlayerAboutToEnterRoom", this);

        // The Room's own collider sends the approach message for any collider; it counts player
        // entry only when the room is its own single segment, otherwise the segments do.
        if (room == this)
        {
            base.OnTriggerEnter(collider);
        }
    }

    protected override void OnTriggerExit(Collider collider)
    {
        if (room == this)
        {
            base.OnTriggerExit(collider);
        }
            
        for (int i = 0; i < roomObjects.Count; i++)
            if (roomObjects[i] != null)
                roomObjects[i].SendMessage("OnPlayerDoneWithRoom", SendMessageOptions.DontRequireReceiver);

        foreach (RoomLinks.Listener listener in links.listeners)
            listener.Send("OnPlayerDoneWithRoom", this);
 
        // Once cleared, turning off the room and segment colliders stops all further trigger
        // messages.
        if (numAlive == 0 && disableOnExitIfCleared)
        {
            this.collider.enabled = false;
            for (int i = 0; i < segments.Count; i++)
                segments[i].collider.enabled = false;
        }
    }

    public bool IsPlayerInRoom
    {
        get
        {
            return (playerInteractionCnt > 0);
        }
    }

    /// <summary>
    /// Add a RoomObject to be included. Ignores redundant calls.
    /// </summary>
    public void AddRoomObject(RoomObject obj)
    {
        if (!roomObjects.Contains(obj))
        {
            obj.Room = this;
            roomObjects.Add(obj);
        }
    }

    /// <summary>
    /// Called from RoomObject.Start; objects not yet in roomObjects are not counted.
    /// </summary>
    public void ObjectMustBeDestroyed(RoomObject obj)
    {
        if (roomObjects.Contains(obj))
            ++numAlive;
    }

    /// <summary>
    /// Only mustBeDestroyed objects count, each once. The count never drops below zero, and clearing
    /// is announced once, when it reaches zero.
    /// </summary>
    public void RoomObjectDestroyed(RoomObject obj)
    {
        if (obj.mustBeDestroyed && !obj.destroyedMessageAlreadySent)
        {
            obj.destroyedMessageAlreadySent = true;
            obj.SendMessage("OnRemovedFromRoom", SendMessageOptions.DontRequireReceiver);

            // some objs are disabled than destroyed
            if (numAlive > 0)
            {
                --numAlive;
                if (numAlive == 0)
                {
                    foreach (RoomLinks.Listener listener in links.listeners)
                        listener.Send("OnRoomCleared", this);

                    if (OnRoomCleared != null)
                        OnRoomCleared(this);
                    
                    encounterActive = false;
                }
            }
        }
    }

    public void OnPlayerEnter(GameObject player)
    {
        ++playerInteractionCnt;

        if (playerInteractionCnt == 1 && !encounterActive)
        {
            encounterActive = true;

            for (int i = 0; i < roomObjects.Count; i++)
                if (roomObjects[i] != null)
                {
                    // Only when box is set: objects outside its bounds at the first entry count as
                    // destroyed and get no entered message.
                    if (box != null)
                    {
                        if (!box.bounds.Contains(roomObjects[i].transform.position))
                        {
                            RoomObjectDestroyed(roomObjects[i]);
                            continue;
                        }
                    }

                    roomObjects[i].SendMessage("OnPlayerEnteredRoom", player, SendMessageOptions.DontRequireReceiver);
                }

            foreach (RoomLinks.Listener listener in links.listeners)
                listener.Send("OnPlayerEnteredRoom", this);				
        }
    }

    public void OnPlayerExit(GameObject player)
    {
        --playerInteractionCnt;

        if (playerInteractionCnt == 0)
        {
            for (int i = 0; i < roomObjects.Count; i++)
                if (roomObjects[i] != null)
                    roomObjects[i].SendMessage("OnPlayerExitedRoom", player, SendMessageOptions.DontRequireReceiver);

            foreach (RoomLinks.Listener listener in links.listeners)
                listener.Send("OnPlayerExitedRoom", this);					
        }
    }

    /// <summary>
    /// A non-player RoomObject leaving a segment counts as destroyed.
    /// </summary>
    public void OnNonPlayerExit(RoomObject obj)
    {
        RoomObjectDestroyed(obj);
    }
}
