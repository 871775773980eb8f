/*
 * Base for automatic weapons: OnStartFire and OnStopFire toggle firing, and while it is set Update
 * calls the subclass's Fire at most frequency times per second. A shot that Fire reports as landed
 * takes one round and raises OnAmmoChange. Reaching zero stops fire and sends OnOutOfAmmo to
 * autoFireListener. Muzzle flash and sound either loop for the whole burst or flash for 0.1
 * seconds per shot, as loopEffects picks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class AutoFire : MonoBehaviour
{
    public delegate void AutoFireHandler(AutoFire autoFire);

    public WeaponType weaponType;
    public float frequency = 10;
    public float damagePerSecond = 20;
    public float forcePerSecond = 20;
    public GameObject bulletPrefab;
    public Transform spawnPoint;
    public float hitSoundVolume = 0.5f;
    public bool firing = false;
    public GameObject muzzleFlashFront;
    public bool infiniteAmmo = false;
    public bool loopEffects = true;

    [System.NonSerialized]
    [HideInInspector]
    public int ammo = 0;
    [System.NonSerialized]
    [HideInInspector]
    public GameObject autoFireListener;

    protected float lastFireTime = -1;

    public event AutoFireHandler OnAmmoChange;

    protected virtual void Awake()
    {
        muzzleFlashFront.active = false;

        if (spawnPoint == null)
        {
            spawnPoint = transform;
        }

        if (infiniteAmmo)
        {
            // -1 passes the ammo == 0 gate in OnStartFire and fails the ammo > 0 test in Update,
            // so no round is ever taken.
            ammo = -1;
        }
    }

    void OnEnable()
    {
        muzzleFlashFront.active = false;
    }

    void OnDisable()
    {
        firing = false;
    }

    protected IEnumerator DeactivateMuzzle(float delay)
    {
        yield return new WaitForSeconds(delay);
        muzzleFlashFront.active = false;
    }

    public void OnStartFire()
    {
        // Ammo starts at 0, so a finite weapon needs ammo assigned before it can start.
        if (!gameObject.active || firing || ammo == 0) return;

        firing = true;

        if (loopEffects) muzzleFlashFront.active = true;

        if (audio && audio.loop) audio.Play();
    }

    public void OnStopFire()
    {
        if (firing)
        {
            firing = false;
            muzzleFlashFront.active = false;

            if (audio && loopEffects)
            {
                audio.Stop();
            }
        }
    }

    protected virtual void Update()
    {
        // Starting lastFireTime at -1 lets the first tick fire at once; with frequency 10, later
        // shots are at least 0.1 seconds apart.
        if (firing && Time.time > lastFireTime + 1 / frequency)
        {
            lastFireTime = Time.time;

            if (Fire() && ammo > 0)
            {
                ammo--;
                if (OnAmmoChange != null)
                {
                    OnAmmoChange(this);
                }

                if (!infiniteAmmo && ammo == 0 && autoFireListener != null)
                {
                    OnStopFire();
                    autoFireListener.SendMessage("OnOutOfAmmo");
                }
            }

            if (!loopEffects)
            {
                if (gameObject.active)
                {
                    if (audio && !audio.loop) audio.Play();
                    muzzleFlashFront.active = true;

                    if (gameObject.active)
                        StartCoroutine(DeactivateMuzzle(0.1f));
                }
            }

        }
    }

    protected abstract bool Fire();
}
