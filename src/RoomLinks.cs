/*
 * Holds a room's listener list; Room and SendSignalOnStart deliver each event name through
 * Listener.Send, which picks SendMessage or BroadcastMessage by messageType.
 */
using UnityEngine;

/// <summary>
/// Links a room to it's listeners and host.
/// </summary>
public class RoomLinks : MonoBehaviour
{
	[System.Serializable]
	public class Listener
	{
		public GameObject listener;
		public MessageType messageType;
		public SendMessageOptions sendMessageOptions = SendMessageOptions.DontRequireReceiver;

		public void Send(string message, Room room)
		{
			if (listener != null)
			{
				// Disabled matches no case, so such a listener gets nothing; only BroadcastMessage
				// passes the room along.
				switch (messageType)
				{
				case MessageType.Send:
					listener.SendMessage(message, sendMessageOptions);
					break;

				case MessageType.Broadcast:
					listener.BroadcastMessage(message, room, sendMessageOptions);
					break;
				}
			}
		}
	}
	
	public enum MessageType { Send, Broadcast, Disabled };

	public Listener[] listeners;


}
