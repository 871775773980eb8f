/*
 * Moves a projectile forward each frame and removes it through Spawner.Destroy when its lifetime
 * or remaining distance runs out, or when it enters a non-trigger collider. On an Enemy- or
 * Player-tagged collider it passes damage to Stats and pushes the rigidbody, then plays a hit
 * sound picked from the struck collider's material.
 */
using UnityEngine;

public class RealBullet : MonoBehaviour
{
	public WeaponType weaponType;
	public float speed = 10.0f;
	public float lifeTime = 0.5f;
	
    /// <summary>
    /// These fields are not serialized, so they start at these defaults unless code sets them after
    /// spawning.
    /// </summary>
    [HideInInspector, System.NonSerialized]
    public float dist = 10000.0f;
    [HideInInspector, System.NonSerialized]
    public float damage = 20.0f;
    [HideInInspector, System.NonSerialized]
    public float hitSoundVolume = 0.5f;
    [HideInInspector, System.NonSerialized]
    public float hitForce = 20.0f;

    protected float spawnTime;
    protected Transform tr;
    private Collider struck;

    protected virtual void OnEnable() {
        tr = transform;
        spawnTime = Time.time;
    }

    protected virtual void Update() {
        tr.position += tr.forward * speed * Time.deltaTime;
        // dist counts down the distance travelled; at speed 10 a 0.5 second lifetime covers 5
        // units, so the 10000 default never ends the flight first.
        dist -= speed * Time.deltaTime;
        if (Time.time > spawnTime + lifeTime || dist < 0) {
            Spawner.Destroy(gameObject);
        }
    }

    protected virtual void OnTriggerEnter(Collider collider) {
        if (collider.isTrigger) { // because we don't want bullets to die from triggers
            return;
        }
        if (collider.tag == "Enemy" || collider.tag == "Player") {
            // try to damage
            Stats stats = collider.GetComponent<Stats>();
            if (stats) {
                // The hit direction passed on is the reverse of the bullet's heading.
                stats.OnDamage(damage, -tr.forward, weaponType);
            }

            // push
            if (hitForce > 0 && collider.rigidbody) {
                Vector3 pushForce = transform.forward * hitForce;
                collider.rigidbody.AddForceAtPosition(pushForce, collider.transform.position, ForceMode.Impulse);
            }
        }

        // PlayAudio reads struck, so it has to be stored before that call.
        struck = collider;
        PlayAudio(collider.transform.position);
        
        Spawner.Destroy(gameObject);
    }

    protected virtual void PlayAudio(Vector3 whereAt) {
        AudioClip clip = MaterialImpactManager.GetBulletHitSound(struck.sharedMaterial);
        if (clip != null) {
            AudioSource.PlayClipAtPoint(clip, whereAt, hitSoundVolume);
        }
    }
}
