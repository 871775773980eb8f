/*
 * Forwards this object's renderer visibility callbacks to messageTarget, either to the target
 * alone or, with Broadcast, to the target and all its children, using the chosen
 * SendMessageOptions.
 */
using UnityEngine;

public class VisibilityMessageRelay : MonoBehaviour
{
	public enum Type
	{
		Send,
		Broadcast
	}
	
	public GameObject 			messageTarget;
	public Type					messageType;
	public SendMessageOptions 	sendMessageOptions;
	
	private void Awake()
	{
		if (Debug.isDebugBuild)
		{
			if (this.renderer == null)
			{
				Debug.LogError("object with VisibilityMessageRelay does not have a renderer component");
			}
		}
	}
	
	private void OnBecameVisible()
	{
		switch (messageType)
		{
		case Type.Send:
			messageTarget.SendMessage("OnBecameVisible", sendMessageOptions);
			break;
		case Type.Broadcast:
			messageTarget.BroadcastMessage("OnBecameVisible", sendMessageOptions);
			break;
		}
	}
	
	private void OnBecameInvisible()
	{
		switch (messageType)
		{
		case Type.Send:
			// The invisible message is skipped while the target is inactive; the visible message
			// has no such check.
			if (messageTarget.gameObject.active)
				messageTarget.SendMessage("OnBecameInvisible", sendMessageOptions);
			break;
		case Type.Broadcast:
			if (messageTarget.gameObject.active)
				messageTarget.BroadcastMessage("OnBecameInvisible", sendMessageOptions);
			break;
		}
	}
}
