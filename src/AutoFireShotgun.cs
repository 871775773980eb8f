/*
 * Shotgun: each Fire spawns five visual bullets fanned at 0, -15, +15, -30 and +30 degrees of yaw,
 * each with its own random cone jitter. It then searches up to three range bands from this
 * transform: a point-blank sphere cast, then an overlap sphere, then wider casts along forward and
 * the fireDirectionRefs. These searches decide which targets take damage and how far each bullet
 * travels. Damage per hit is damagePerSecond / frequency divided by a scale that grows with range.
 * Fire returns false when nothing is found, so the base class keeps the round.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoFireShotgun : AutoFire
{
    /// <summary>
    /// Band i uses radius radii[i] over distance ranges[i]: close 0.1 over 1, medium 0.5 over 10,
    /// far 0.75 over 25.
    /// </summary>
    private static float[] ranges = new float[3] { 1.0f, 10.0f, 25.0f };
    private static float[] radii = new float[3] { 0.1f, 0.5f, 0.75f };
	
	public Transform[] fireDirectionRefs;
	
    public float coneAngle = 1.5f;

    /// <summary>
    /// Reused every shot; cleared at the start of Fire and filled only with the casts that count.
    /// </summary>
    List<RaycastHit> hits = new List<RaycastHit>(5);
    Transform me;

    /// <summary>
    /// Slots 0 to 4 match the five fan angles; each cast writes its hit distance into the slot for
    /// its direction.
    /// </summary>
    SimpleBullet[] bullets = new SimpleBullet[5];
    public GameObject sparksPrefab;
    /// <summary>
    /// Number of spark particles emitted per shot when sparksPrefab is set.
    /// </summary>
    public int shotgunSparksInsanity = 100;

    protected override void Awake()
    {
        base.Awake();
        me = transform;
    }

    protected override bool Fire()
    {
        hits.Clear();

        GameObject bullet = null;
        Quaternion coneRotation;

        coneRotation = Quaternion.Euler(
            Random.Range(-coneAngle, coneAngle),
            Random.Range(-coneAngle, coneAngle),
            0);

        bullet = Spawner.Spawn(bulletPrefab, spawnPoint.position,
                   spawnPoint.rotation * coneRotation);
        bullets[0] = bullet.GetComponent<SimpleBullet>();
        // 1000 is the travel distance kept by any bullet whose direction finds nothing.
        bullets[0].dist = 1000;

        coneRotation = Quaternion.Euler(
            Random.Range(-coneAngle, coneAngle),
            Random.Range(-coneAngle, coneAngle),
            0);
        bullet = Spawner.Spawn(bulletPrefab, spawnPoint.position,
                               Quaternion.Euler(spawnPoint.eulerAngles + new Vector3(0, -15.0f, 0)) *
                               coneRotation);
        bullets[1] = bullet.GetComponent<SimpleBullet>();
        bullets[1].dist = 1000;

        coneRotation = Quaternion.Euler(
            Random.Range(-coneAngle, coneAngle),
            Random.Range(-coneAngle, coneAngle),
            0);
        bullet = Spawner.Spawn(bulletPrefab, spawnPoint.position,
                               Quaternion.Euler(spawnPoint.eulerAngles + new Vector3(0, 15.0f, 0)) *
                               coneRotation);
        bullets[2] = bullet.GetComponent<SimpleBullet>();
        bullets[2].dist = 1000;

        coneRotation = Quaternion.Euler(
            Random.Range(-coneAngle, coneAngle),
            Random.Range(-coneAngle, coneAngle),
            0);
        bullet = Spawner.Spawn(bulletPrefab, spawnPoint.position,
                               Quaternion.Euler(spawnPoint.eulerAngles + new Vector3(0, -30.0f, 0)) *
                               coneRotation);
        bullets[3] = bullet.GetComponent<SimpleBullet>();
        bullets[3].dist = 1000;

        coneRotation = Quaternion.Euler(
            Random.Range(-coneAngle, coneAngle),
            Random.Range(-coneAngle, coneAngle),
            0);
        bullet = Spawner.Spawn(bulletPrefab, spawnPoint.position,
                               Quaternion.Euler(spawnPoint.eulerAngles + new Vector3(0, 30.0f, 0)) *
                               coneRotation);
        bullets[4] = bullet.GetComponent<SimpleBullet>();
        bullets[4].dist = 1000;

        if (sparksPrefab)
            sparksPrefab.particleEmitter.Emit(shotgunSparksInsanity);

        RaycastHit hit;
        float damageScale = 1;

        // First band: a thin cast out to 1 unit. An Enemy hit here keeps damageScale at 1 and
        // skips every other band.
        Physics.SphereCast(me.position, radii[0], me.forward,
	                       out hit, ranges[0]);


        if (hit.transform && hit.transform.tag == "Enemy")
        {
            bullets[0].dist = hit.distance;
            hits.Add(hit);
        }
        else
        {
            // Otherwise every Enemy collider within 1 unit is hit directly, regardless of
            // direction, and is not added to hits.
            Collider[] colliders = Physics.OverlapSphere(me.position, ranges[0]);
            bool hitSomething = false;
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].tag == "Enemy")
                {
                    hitSomething = true;
                    // Dividing by 0.5 doubles damage: at 20 per second and frequency 10, each
                    // close enemy takes 2 / 0.5 = 4.
                    damageScale = 0.5f;


                    float damage = damagePerSecond / frequency / damageScale;

                    Stats stats = colliders[i].transform.GetComponent<Stats>();

                    if (stats)
                        stats.OnDamage(damage, -spawnPoint.forward, weaponType);

                    if (forcePerSecond > 0 && colliders[i].rigidbody)
                    {
                        Vector3 force = transform.forward * (forcePerSecond / frequency);
                        colliders[i].rigidbody.AddForceAtPosition(force, colliders[i].transform.position, ForceMode.Impulse);
                    }

                    AudioClip hitSound = MaterialImpactManager.GetBulletHitSound(colliders[i].collider.sharedMaterial);
                    if (hitSound != null)
                    {
                        AudioSource.PlayClipAtPoint(hitSound, colliders[i].transform.position, hitSoundVolume);
                    }
                }
            }
            // Any close enemy ends the shot here, so the shared hits loop below is never reached
            // for it.
            if (hitSomething)
                return true;
			
            // Medium band: a scale of 3 gives 2 / 3, about 0.67 damage per hit, in the same
            // example.
            damageScale = 3;
            Physics.SphereCast(me.position, radii[1], me.forward, out hit,
                                ranges[1]);
            // Only Enemy-tagged hits count in this band; other colliders are ignored.
            if (hit.transform && hit.transform.tag == "Enemy")
            {
                bullets[0].dist = hit.distance;
                hits.Add(hit);
            }

            // fireDirectionRefs[0] and [1] pair with bullets 1 and 2 here and in the far band.
            Physics.SphereCast(me.position, radii[1], fireDirectionRefs[0].forward,
                                out hit, ranges[1]);
            if (hit.transform && hit.transform.tag == "Enemy")
            {
                bullets[1].dist = hit.distance;
                hits.Add(hit);
            }

            Physics.SphereCast(me.position, radii[1], fireDirectionRefs[1].forward,
                                out hit, ranges[1]);
            if (hit.transform && hit.transform.tag == "Enemy")
            {
                bullets[2].dist = hit.distance;
                hits.Add(hit);
            }

            // Far band, only when the medium band found nothing: a scale of 5 gives 2 / 5 = 0.4.
            // Any collider counts here, so walls also stop bullets and play an impact sound.
            if (hits.Count == 0)
            {
                damageScale = 5;
                Physics.SphereCast(me.position, radii[2], me.forward, out hit,
                                    ranges[2]);
                if (hit.transform)
                {
                    bullets[0].dist = hit.distance;
                    hits.Add(hit);
                }

                // This band reads fireDirectionRefs up to index 3, so the array needs at least
                // four entries; entries 2 and 3 pair with bullets 3 and 4.
                Physics.SphereCast(me.position, radii[2],
                                    fireDirectionRefs[0].forward,
                                    out hit, ranges[2]);
                if (hit.transform)
                {
                    bullets[1].dist = hit.distance;
                    hits.Add(hit);
                }

                Physics.SphereCast(me.position, radii[2],
                                    fireDirectionRefs[1].forward,
                                    out hit, ranges[2]);
                if (hit.transform)
                {
                    bullets[2].dist = hit.distance;
                    hits.Add(hit);
                }

                Physics.SphereCast(me.position, radii[2],
                                    fireDirectionRefs[2].forward,
                                    out hit, ranges[2]);
                if (hit.transform)
                {
                    bullets[3].dist = hit.distance;
                    hits.Add(hit);
                }

                Physics.SphereCast(me.position, radii[2],
                                    fireDirectionRefs[3].forward,
                                    out hit, ranges[2]);
                if (hit.transform)
                {
                    bullets[4].dist = hit.distance;
                    hits.Add(hit);
                }
            }
        }

        if (hits.Count > 0)
        {
            // damageScale is 1, 3 or 5 here, set by whichever band filled the list.
            float damage = damagePerSecond / frequency / damageScale;
	
            foreach (RaycastHit sphereHit in hits)
            {
                // Damage and force reach only Player or Enemy tags; the impact sound plays for
                // every hit in the list.
                if (sphereHit.collider.tag == "Player" ||
                    sphereHit.collider.tag == "Enemy")
                {
                    Stats stats = sphereHit.transform.GetComponent<Stats>();

                    if (stats)
                        stats.OnDamage(damage, -spawnPoint.forward, weaponType);

                    if (forcePerSecond > 0 && sphereHit.rigidbody)
                    {
                        Vector3 force = transform.forward * (forcePerSecond / frequency);
                        sphereHit.rigidbody.AddForceAtPosition(force, sphereHit.point, ForceMode.Impulse);
                    }
                }
				
                AudioClip hitSound = MaterialImpactManager.GetBulletHitSound(sphereHit.collider.sharedMaterial);
				
                if (hitSound != null)
                {
                    AudioSource.PlayClipAtPoint(hitSound, sphereHit.point, hitSoundVolume);
                }
            }

            return true;
        }
        else return false;
    }
}
