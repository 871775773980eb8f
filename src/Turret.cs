/*
 * Works like the sentry gun but runs from trigger entry until the player exits. It turns toward
 * the player and fires AutoFireMultiMuzzle bursts while the player is within halfFOV and its own
 * ray hits a Player or Enemy tagged collider. Ammo lives on the parent's Stats, drained per burst
 * and refilled by Reload. Circuit messages set status, and the player's death switches it off.
 */
using System.Collections;
using UnityEngine;

public class Turret : MonoBehaviour
{
    public int level = 1;
    public int baseXP = 10;
    public float rotateSpeed = 5f;
    public float fireRate = 0.25f;
    public float reloadTime = 2f;
    public int ammoPerBurst = 3;
    public float halfFOV = 10.0f;
    public bool freeRotate;
    public bool reloadAtEndOfFireSequence = true;
    public AudioSource reloadAudioSource;

    public enum Status
    {
        On,
        Off
    }

    public Status status;
    YieldInstruction reloadTimeDelay;
    private YieldInstruction fireRateDelay;
    private SphereCollider collider;
    private AutoFireMultiMuzzle autoFire;
    private Transform target;
    private bool isFiring = false;
    private bool isReloading = false;
    Stats stats;
    private FogOfWarRevealer fowRevealer;

    void Awake()
    {
        fireRateDelay = new WaitForSeconds( fireRate );
        reloadTimeDelay = new WaitForSeconds( reloadTime );
        collider = (SphereCollider)GetComponent(typeof(SphereCollider));
        stats = ( Stats )transform.parent.GetComponent( typeof( Stats ) );
        autoFire = GetComponentInChildren<AutoFireMultiMuzzle>();
        // The muzzles start idle, and Update stays off until a trigger entry.
        autoFire.firing = false;
        
        enabled = false;
        fowRevealer = (FogOfWarRevealer)GetComponent( typeof( FogOfWarRevealer ) );
    }

    void Start() 
    {
        Player.Instance.Stats.OnDied += HandlePlayerInstanceStatsOnDied;
    }

    void HandlePlayerInstanceStatsOnDied (Stats stats)
    {
        // With the collider off, trigger entries cannot wake it again, and status Off ends the
        // Fire loop at its next check.
        collider.enabled = false;
        enabled = false;
        status = Status.Off;
        StopCoroutine( "Fire" );
    }

    void OnDestroy()
    {
        Player.Instance.Stats.OnDied -= HandlePlayerInstanceStatsOnDied;
    }
    
    public int XP {
        get {
            return level * baseXP;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // happens once - triggers need to be reset every time player dies.
        enabled = true;

        // Any collider entering enables Update, but only the Player-tagged one becomes the target;
        // without a target Update does nothing.
        if( other.tag == "Player" )
        {
            target = other.gameObject.transform;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if( other.tag == "Player" )
        {
            // happens once - triggers need to be reset every time player dies.
            enabled = false;

            target = null;
        }
    }
    
    void Update()
    {
        if( target != null && status == Status.On )
        {
            Quaternion newRotation = Quaternion.LookRotation( target.position - transform.position);
            // Slerp covers a fixed share of the remaining angle each frame, about 8% with
            // rotateSpeed 5 at 60 fps, so turning eases in; without freeRotate only yaw is kept.
            transform.rotation = Quaternion.Slerp( transform.rotation, newRotation, Time.deltaTime * rotateSpeed );

            if( freeRotate == false )
            {
                Vector3 euler = transform.eulerAngles;
                euler.x = 0;
                euler.z = 0;
                transform.eulerAngles = euler;
            }

            if( isFiring == false && CanSee( target ) )
            {
                StartCoroutine( Fire() );
            }
        }
    }
    
    private bool CanSee( Transform transformOfInterest )
    {
        Vector3 toTarget = transformOfInterest.position - transform.position;
        // Passes when the target is within halfFOV of forward; 10 degrees needs a dot product of
        // about 0.985.
        return Vector3.Dot( transform.forward, toTarget.normalized ) >= Mathf.Cos( Mathf.Deg2Rad * halfFOV );
    }
    
    IEnumerator Fire()
    {
        isFiring = true;

        if( fowRevealer )
        {
            fowRevealer.enabled = true;
        }

        // Each pass fires one burst if CanFire, stops the muzzles, then waits fireRate while ammo
        // is above one burst, or waits out a Reload otherwise. With ammoPerBurst 3 and 10 ammo, if
        // each burst removes 3, bursts leave 7, then 4, then 1, which reloads.
        while( status == Status.On && target != null && CanSee( target ) )
        {
            if( CanFire )
            {
                autoFire.OnStartFire();
                stats.AmmoMod( -ammoPerBurst, true );
                yield return fireRateDelay;
            }

            autoFire.OnStopFire();

            // reload logic
            if( stats.ammo > ammoPerBurst )
            {
                yield return fireRateDelay;
            }
            else if( isReloading == false )
            {
                yield return StartCoroutine( Reload() );
            }
        }

        // optional reload logic
        if( reloadAtEndOfFireSequence && status == Status.On && isReloading == false )
        {
            // Tops up ammo after the target is lost, before isFiring clears and a new sequence may
            // start.
            yield return StartCoroutine( Reload() );
        }


        isFiring = false;

        if( fowRevealer )
        {
            fowRevealer.enabled = false;
        }
    }

    IEnumerator Reload()
    {
        isReloading = true;
        
        if( reloadAudioSource != null )
        {
            reloadAudioSource.Play();
        }

        // Ammo returns only after the full reloadTime, while isReloading keeps Fire from starting
        // a second reload.
        yield return reloadTimeDelay;
        stats.AmmoMod( 100, false );
        isReloading = false;
    }

    bool HasAmmo {
        get {
            return stats.ammo >= ammoPerBurst;
        }
    }
    
    bool CanFire {
        get {
            RaycastHit hitInfo;
            // Casts its own ray from the turret, limited to the trigger's radius and with no layer
            // mask, so the first collider on the line decides.
            if( status == Status.On && HasAmmo
                && Physics.Raycast( 
                    transform.position, 
                    transform.forward,
                    out hitInfo,
                    collider.radius ) )
            {
                if( hitInfo.collider.tag == "Player" 
                    || hitInfo.collider.tag == "Enemy" )
                {
                    return true;
                }
            }
            return false;
        }
    }

    public void OnKilled()
    {
        StopCoroutine( "Fire" );
        autoFire.OnStopFire();
        // Deactivating the object also stops its coroutines and Update; no room or event is
        // notified here.
        gameObject.active = false;

        if( fowRevealer )
        {
            fowRevealer.enabled = false;
        }
    }

    void OnCircuitTurnedOn()
    {
        status = Status.On;
    }

    void OnCircuitTurnedOff()
    {
        // Update stops too, and Fire ends at its next status check.
        status = Status.Off;
        enabled = false;
    }
}
