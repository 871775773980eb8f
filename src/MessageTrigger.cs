/*
 * Makes the collider a trigger and, on each enabled enter, stay or exit event, sends one named
 * message to every listener, spending one life per send.
 */
using UnityEngine;

public class MessageTrigger : MonoBehaviour {
    public GameObject[] listeners;
    public string message;
    public bool sendOnStay = false;
    public bool sendOnEnter = true;
    public bool sendOnExit = false;
    public int life = 1;

    private int lives;

    void Awake() {
        lives = life;

        if (collider == null) {
            Debug.LogError("message trigger has no collider");
            return;
        }
        collider.isTrigger = true;
    }

    void OnTriggerEnter(Collider collider) {
        if (sendOnEnter)
            MessageAll();
    }
	
	void OnTriggerStay(Collider collider) {
		if (sendOnStay)
			MessageAll();
	}

    void OnTriggerExit(Collider collider) {
        if (sendOnExit)
            MessageAll();
    }

    void MessageAll() {
        foreach (GameObject listener in listeners)
            listener.SendMessage(message, SendMessageOptions.DontRequireReceiver);

        // With life 2, the second send brings lives to 0 and turns the collider off; a life of 0
        // or less never equals 0, so sending never stops.
        lives--;
        if (lives == 0) {
            collider.enabled = false;
        }
    }
}
