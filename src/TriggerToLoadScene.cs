/*
 * The first time a Player-tagged collider enters, sends UpdatePlayerProgress with the scene name
 * to this object's components, then loads sceneToLoad after delay seconds.
 */
using UnityEngine;

public class TriggerToLoadScene : MonoBehaviour
{
    public string sceneToLoad;
    public float delay = 1.0f;
    private bool isTriggered = false;

    private void Awake() 
    {
		Collider collider;
		
		collider = GetComponent<Collider>();
		
		if (!collider) // if not found
		{
			if (Debug.isDebugBuild)
				Debug.LogError("collider is not attached to game object");
			return;
		}
		
		collider.isTrigger = true;
		// An empty scene name leaves the trigger disabled.
		collider.enabled = sceneToLoad.Length > 0;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Player")
        {
			// isTriggered stops repeat entries from queuing more loads.
			if (isTriggered == false)
			{
				isTriggered = true;
            	// raise level progress
            	gameObject.SendMessage("UpdatePlayerProgress", sceneToLoad);
            	Invoke("Bye", delay);
			}
        }
    }
	
    private void Bye()
    {
        Application.LoadLevel(sceneToLoad);
    }
}
