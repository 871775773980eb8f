using UnityEngine;

/// <summary>
/// Colletible head -- points...
/// </summary>
public class Head : MonoBehaviour {
	public AudioClip pickupAudioClip;  // on pickup
	/// <summary>
	/// Stays 0 until HeadSpawner assigns it after spawning.
	/// </summary>
	private int xp;                    // set by HeadSpawner from Enemy object
	
	public float 
		forceFactor = 1f,
		torqueFactor = 1f,
		upwardBias = 1f,
		lifeTime = 5f;                 // auto self destroy 
	
	// physics speed imparted on the body on spawn
	private void OnEnable() {
		// Each component is 0 to 1, so heads always fly toward positive x and z, with extra lift
		// from upwardBias.
		rigidbody.AddForce( new Vector3(Random.value, Random.value + upwardBias , Random.value) * forceFactor, ForceMode.Impulse);
		rigidbody.AddTorque( new Vector3(Random.value, Random.value, Random.value) * torqueFactor, ForceMode.Impulse);
		
		// start the clock to autodestroy
		if(audio)
			audio.Play();
			
		// OnDisable cancels this, so a head that is enabled again never carries an old timer.
		Invoke("AutoDestroy", lifeTime);
	}
	
	// member properties
	public int XP { 
		get { return xp; }
		set { xp = value; }
	}
	
	// stop the clock if head had already self destroyed or was destroyed by player
	private void OnDisable() {
		// Velocity is cleared so a respawned head starts from rest before the new impulse.
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;		
		CancelInvoke("AutoDestroy");
	}
	
	// eat me
	private void OnCollisionEnter(Collision collision) {
		// player collected head
		if(collision.gameObject.tag == "Player") {
			Player.Instance.AwardXP(xp);
			// SendMessage requires a receiver. A player without PickupHead logs an error.
			collision.gameObject.SendMessage("PickupHead");
			
			// use AudioSource.PlayClipAtPoint(); to ensure the head is destroyed on pick up
			if(pickupAudioClip)
				AudioSource.PlayClipAtPoint(pickupAudioClip, transform.position);
			
			Spawner.Destroy(gameObject);	// collected...
		}
	}
	
	private void AutoDestroy() {
		Spawner.Destroy(gameObject);
	}
}
