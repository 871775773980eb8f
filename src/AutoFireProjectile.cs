/*
 * Projectile weapon: each Fire spawns a bullet at spawnPoint, optionally after fireDelay seconds,
 * and hands it per-shot damage (damagePerSecond / frequency) and its settings.
 */
using UnityEngine;

public class AutoFireProjectile : AutoFire
{
    public float fireDelay = 0;
    public float maxDistance = 100;

    protected override bool Fire()
    {
        // Fire returns true at once, so the base class takes the round even while the delayed
        // spawn is pending.
        if (fireDelay > 0)
            Invoke("_Fire", fireDelay);
        else
            _Fire();
        return true;
    }


    void _Fire()
    {
        GameObject bullet = Spawner.Spawn(bulletPrefab, spawnPoint.position,
                 spawnPoint.rotation);
        RealBullet b = bullet.GetComponent<RealBullet>();

        b.weaponType = weaponType;
        b.damage = damagePerSecond / frequency;
        b.hitSoundVolume = hitSoundVolume;
        b.hitForce = forcePerSecond;
        b.dist = maxDistance;
    }
}
