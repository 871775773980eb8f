/*
 * Hit-scan weapon: each Fire spawns a visual bullet with random cone jitter. Damage, force and
 * sound come from the PerFrameCast component's current hit, so the jitter never changes what is
 * struck. The bullet's travel distance becomes the hit distance, or 1000 on a miss.
 */
using UnityEngine;

public class AutoFireSingleBullet : AutoFire
{
    private PerFrameCast raycast;

    public float coneAngle = 1.5f;

    protected override void Awake()
    {
        base.Awake();
        raycast = GetComponent<PerFrameCast>();
    }

    protected override bool Fire()
    {
        Quaternion coneRotation = Quaternion.Euler(
            Random.Range(-coneAngle, coneAngle),
            Random.Range(-coneAngle, coneAngle),
            0);

        GameObject bullet = Spawner.Spawn(bulletPrefab, spawnPoint.position,
                   spawnPoint.rotation * coneRotation);
        SimpleBullet simpleBullet = bullet.GetComponent<SimpleBullet>();

        // Hit-Scan Target Selection
        RaycastHit hit = raycast.GetHitInfo();

        if (hit.transform)
        {

            // Only Player and Enemy tags take damage and force; any other collider still plays an
            // impact sound and stops the bullet.
            if (hit.collider.tag == "Player" || hit.collider.tag == "Enemy")
            {
                Stats stats = hit.transform.GetComponent<Stats>();

                if (stats)
                    stats.OnDamage(damagePerSecond / frequency,
                                   -spawnPoint.forward, weaponType);

                if (forcePerSecond > 0 && hit.rigidbody)
                {
                    Vector3 force = transform.forward * (forcePerSecond / frequency);
                    hit.rigidbody.AddForceAtPosition(
                        force, hit.point, ForceMode.Impulse);
                }
            }

            AudioClip hitSound = MaterialImpactManager.GetBulletHitSound(hit.collider.sharedMaterial);
            if (hitSound != null)
            {
                AudioSource.PlayClipAtPoint(hitSound, hit.point, hitSoundVolume);
            }

            simpleBullet.dist = hit.distance;
            return true;
        }
        else
        {
            simpleBullet.dist = 1000;
            // Returning false on a miss means the base class takes no ammo for that shot.
            return false;
        }
    }
}
