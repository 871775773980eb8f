using UnityEngine;

/// <summary>
/// Grenade projectile that explodes on contact or when its lifetime runs out
/// </summary>
[RequireComponent (typeof(Rigidbody))]
public class GrenadeBullet : RealBullet {	
	public LayerMask damageLayers;		// select layers wanted to deal damage
	public AnimationCurve damageCurve;	// explosion damage decay
	public float explosionRadius = 20f;		// blast radius
	public float launchForceMagnitude = 5f;	// initial force to propel
	public AudioClip hitClip;
	public GameObject explodeEffect;				// effect prefab to spawn
	public string tagToHit = "Enemy";				// tags to blow up
	public bool shakeCamera = true;					// shake the camera after blowing up
	public bool ignoreCameraDistanceForShake;
	
	private bool maskCollideExplode;				// flag for explode on collision
	
	protected override void OnEnable() {
		base.OnEnable();
		// Reset on every enable so each launch starts with contact detonation armed.
		maskCollideExplode = false;
		
		// propel grenade
		rigidbody.AddForce(tr.forward * launchForceMagnitude, ForceMode.Impulse);
	}
	
	protected override void Update() {		
		// The fuse runs from spawnTime and explodes whether or not anything was hit.
		if(Time.time > spawnTime + lifeTime)
			Explode();
	}
	
	// explode 
	private void OnCollisionEnter(Collision collision) {
		// Sound plays on every contact, including bounces that don't explode.
		PlayAudio(collision.contacts[0].point);

		// Only the first contact can detonate. If it isn't tagToHit, the flag is set and later
		// hits just bounce until the fuse runs out.
		if(!maskCollideExplode && collision.transform.tag == tagToHit)
			Explode();
		else
			maskCollideExplode = true;
	}
	
	private void Explode() {
		// find enemies inside radius
		Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius, damageLayers);

		foreach(Collider c in colliders) {
			// only interested in stats
			Stats cStat = c.GetComponentInChildren<Stats>();			
			if(cStat) {
				// The curve is sampled at the raw world distance to the collider's transform. Its
				// time axis should span 0 to explosionRadius. With damage 100 and curve(5) = 0.6,
				// the hit deals 60.
				cStat.OnDamage(damage * damageCurve.Evaluate(Vector3.Distance(c.transform.position, tr.position)), 
					-tr.forward, weaponType);
			}
		}
		
		// Shake the camera
		if(shakeCamera)
			if(ignoreCameraDistanceForShake)
				Camera.main.SendMessage ("ShakeNow", SendMessageOptions.DontRequireReceiver);
			else
				Camera.main.SendMessage ("ShakeNow", transform.position, SendMessageOptions.DontRequireReceiver);
		
		// instantiate the explosion
		Instantiate(explodeEffect, tr.position, Quaternion.identity);
		Spawner.Destroy(gameObject);
	}
	
	protected override void PlayAudio(Vector3 whereAt) {
		if(hitClip != null) {
			AudioSource.PlayClipAtPoint(hitClip, whereAt, hitSoundVolume);
		}
	}
}
