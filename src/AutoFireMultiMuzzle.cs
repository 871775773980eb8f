/*
 * Standalone automatic weapon with several muzzles and no ammo. While firing, Update spawns one
 * visual bullet every 1/frequency seconds at one spawn point, tilted by a random cone. It then
 * applies damage, force and a hit sound from the per-frame cast's current hit rather than from the
 * bullet's tilted path. OnStartFire and OnStopFire toggle firing, all muzzle flashes and the audio
 * source together.
 */
using UnityEngine;

[RequireComponent(typeof(PerFrameRaycast))]
public class AutoFireMultiMuzzle : MonoBehaviour
{
    public WeaponType weaponType;
    public float frequency = 10.0f;
    public float coneAngle = 1.5f;
    public float damagePerSecond = 20.0f;
    public float forcePerSecond = 20.0f;
    public GameObject bulletPrefab;
    public Transform[] spawnPoints;
    public float hitSoundVolume = 0.5f;
    public bool firing = false;
    public GameObject[] muzzleFlashFront;
    public bool randomSpawn = true;
	
    [HideInInspector]
    public bool playerUpMyAss;
	
    private int currentSpawnPoint = 0;
    private float lastFireTime = -1;
    private PerFrameCast raycast;
	
    void Awake()
	{
		foreach (GameObject obj in muzzleFlashFront)
			obj.active = false;
        // Picks a random starting index for round-robin mode.
        currentSpawnPoint = Random.Range(0, spawnPoints.Length);
		
        raycast = GetComponent<PerFrameCast>();
    }

    void Update()
    {
        if (firing && Time.time > lastFireTime + 1 / frequency)
        {
			Transform spawnPoint;
            Quaternion coneRotation = Quaternion.Euler(
            	Random.Range(-coneAngle, coneAngle),
                Random.Range(-coneAngle, coneAngle),
                0);

			if (randomSpawn) {
				spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];
			} else {
				// Round-robin: with three spawn points the indices go 0, 1, 2, 0 and so on,
				// wrapping after the last.
				spawnPoint = spawnPoints[currentSpawnPoint++];
				if (currentSpawnPoint == spawnPoints.Length)
                	currentSpawnPoint = 0;
			}
                
            GameObject bullet = Spawner.Spawn(bulletPrefab, spawnPoint.position,
                       spawnPoint.rotation * coneRotation);
            SimpleBullet b = bullet.GetComponent<SimpleBullet>();

            lastFireTime = Time.time;
            // When this flag is set, the bullet's travel distance is zero and no cast, damage,
            // force or sound is applied for the shot.
            if (playerUpMyAss)
                b.dist = 0;
            else
            {
                RaycastHit hit = raycast.GetHitInfo();

                if (hit.transform)
                {
                    Stats stats = hit.transform.GetComponent<Stats>();

                    // Damage per shot is damagePerSecond / frequency, e.g. 20 / 10 = 2; the
                    // direction passed is opposite the chosen muzzle's forward.
                    if (stats)
                        stats.OnDamage(damagePerSecond / frequency,
                                       -spawnPoint.forward, weaponType);

                    if (hit.rigidbody)
                    {
                        Vector3 force = transform.forward * (forcePerSecond / frequency);
                        hit.rigidbody.AddForceAtPosition(force, hit.point, ForceMode.Impulse);
                    }

                    AudioClip hitSound = MaterialImpactManager.GetBulletHitSound(hit.collider.sharedMaterial);
                    AudioSource.PlayClipAtPoint(hitSound, hit.point, hitSoundVolume);

                    b.dist = hit.distance;
                }
                else
                {
                    // With no hit, the bullet is given a travel distance of 1000.
                    b.dist = 1000;
                }
            }
        }
    }

    public void OnStartFire()
    {
        firing = true;
		foreach (GameObject obj in muzzleFlashFront)
			obj.active = true;

		if (audio)
            audio.Play();
    }

    public void OnStopFire()
    {
        firing = false;
        foreach (GameObject obj in muzzleFlashFront)
			obj.active = false;

		if (audio)
            audio.Stop();
    }
}
