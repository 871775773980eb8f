/*
 * Wakes when the player is in its sphere trigger, turns toward the player and fires bursts. A
 * burst needs the player within halfFOV of forward and the PerFrameRaycast hitting a Player or
 * Enemy tagged collider. Ammo sits on the parent's Stats, drained per burst and refilled by
 * Reload. Circuit messages set status, the player's death shuts it down, and OnKilled deactivates
 * it and reports to its room and to OnSentryGunDestroyed listeners.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(PerFrameRaycast))]
public class SentryGun : Device
{
    public int level = 1;
    public int baseXP = 10;
    public float sensorRange = 15f;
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
    GameObject muzzleFlash;
    GameObject bulletSpawn;
    /// <summary>
    /// Both delays are built once in Awake, so later edits to reloadTime or fireRate do not change
    /// timing.
    /// </summary>
    YieldInstruction reloadTimeDelay;
    PerFrameRaycast perFrameRaycast;
    private YieldInstruction fireRateDelay;
    private SphereCollider collider;
    private AudioSource audioSource;
    private AutoFire autoFire;
    private Transform target;
    /// <summary>
    /// isFiring stops Update from starting a second Fire coroutine; isReloading stops Fire from
    /// starting a second Reload.
    /// </summary>
    private bool isFiring = false;
    private bool isReloading = false;
    private Stats stats;
    private FogOfWarRevealer fowRevealer;

    public delegate void SentryGunHandler( SentryGun sentryGun );
    public static event SentryGunHandler OnSentryGunDestroyed;
    
    void Awake()
    {
        base.Awake();
        muzzleFlash = transform.FindChild( "muzzleFlash" ).gameObject;
        bulletSpawn = transform.FindChild( "bulletSpawn" ).gameObject;
        perFrameRaycast = GetComponent<PerFrameRaycast>();
        reloadTimeDelay = new WaitForSeconds( reloadTime );
        fowRevealer = (FogOfWarRevealer)GetComponent( typeof( FogOfWarRevealer ) );
        stats = ( Stats )transform.parent.GetComponent( typeof( Stats ) );
        autoFire = GetComponentInChildren<AutoFire>();
        fireRateDelay = new WaitForSeconds( fireRate );
        audioSource = (AudioSource)GetComponent(typeof(AudioSource));
        collider = (SphereCollider)GetComponent(typeof(SphereCollider));
        // sensorRange therefore sets the detection distance.
        collider.radius = sensorRange;
        ToggleEffects( isFiring );
        
        // Update stays off until OnTriggerStay finds the player; trigger callbacks still arrive
        // while the component is disabled.
        enabled = false;
    }

    public int XP {
        get {
            return level * baseXP;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if( other.tag == "Player" )
        {
            // Runs every physics step while the player is inside, so a gun disabled by
            // OnCircuitTurnedOff is re-enabled here, but Update stays idle until status is On.
            enabled = true;
            target = other.gameObject.transform;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if( other.tag == "Player" )
        {
            enabled = false;
            target = null;
        }
    }

    void Start()
    {
        Player.Instance.Stats.OnDied += HandlePlayerInstanceStatsOnDied;
    }

    void HandlePlayerInstanceStatsOnDied (Stats stats)
    {
        // With the collider off, OnTriggerStay cannot wake the gun again, and status Off ends the
        // Fire loop at its next check.
        collider.enabled = false;
        enabled = false;
        status = Status.Off;
        StopCoroutine( "Fire" );
    }

    void OnDestroy() 
    {
        if( Player.Instance ) 
        {
            Player.Instance.Stats.OnDied -= HandlePlayerInstanceStatsOnDied;
        }
    }

    void Update()
    {
        if( target != null && status == Status.On )
        {
            Quaternion newRotation = Quaternion.LookRotation( target.position - transform.position);
            // Slerp covers a fixed share of the remaining angle each frame, about 8% with
            // rotateSpeed 5 at 60 fps, so turning slows as it lines up.
            transform.rotation = Quaternion.Slerp( transform.rotation, newRotation, Time.deltaTime * rotateSpeed );

            if( freeRotate == false )
            {
                // Zeroing pitch and roll keeps the gun turning only about its vertical axis.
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
    
    private bool CanSee( Transform target )
    {
        Vector3 toTarget = target.position - transform.position;
        var dotResult = Vector3.Dot( transform.forward, toTarget.normalized );
        // True when the angle to the target is at most halfFOV; with 10 degrees the dot product
        // must be at least about 0.985.
        return dotResult >= Mathf.Cos( Mathf.Deg2Rad * halfFOV );
    }
    
    IEnumerator Fire()
    {
        isFiring = true;

        if( fowRevealer )
        {
            fowRevealer.enabled = true;
        }

        while( status == Status.On && target != null && CanSee( target ) )
        {
            if( CanFire )
            {
                ToggleEffects( true );
                stats.AmmoMod( -ammoPerBurst, true );
                yield return fireRateDelay;
            }

            // Effects stop after every pass. The gun then waits fireRate while ammo exceeds one
            // burst, and otherwise waits out a Reload. With ammoPerBurst 3 and 10 ammo, if each
            // burst removes 3, bursts leave 7 and then 4, each followed by a fireRate wait, then
            // 1, which reloads.
            ToggleEffects( false );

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
            // Refills after the target is lost while still on, and Fire waits for it before
            // clearing isFiring.
            yield return StartCoroutine( Reload() );
        }


        // From here Update may start a new sequence; the fog revealer is on only during a
        // sequence.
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

        yield return reloadTimeDelay;
        stats.AmmoMod( 100, false );
        isReloading = false;
    }

    private void ToggleEffects( bool state )
    {
        // Muzzle flash and bullet spawn objects, AutoFire and the fire sound all follow the same
        // state.
        bulletSpawn.active = muzzleFlash.active = state;
        if( state )
        {
            autoFire.OnStartFire();
            audioSource.Play();
        }
        else
        {
            autoFire.OnStopFire();
            audioSource.Stop();
        }
    }

    public override void Toggle()
    {
        base.Toggle();
    }
    
    bool HasAmmo {
        get {
            return stats.ammo >= ammoPerBurst;
        }
    }
    
    bool CanFire {
        get {
            if( status == Status.On && HasAmmo )
            {
                // Reads the latest PerFrameRaycast result, so a burst needs the first collider on
                // the forward ray to be tagged Player or Enemy.
                RaycastHit hitInfo = perFrameRaycast.GetHitInfo();

                if( hitInfo.collider != null
                    && ( hitInfo.collider.tag == "Player"
                    || hitInfo.collider.tag == "Enemy" ) )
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
        ToggleEffects( false );
        gameObject.active = false;

        if( fowRevealer )
        {
            fowRevealer.enabled = false;
        }

        RoomObject roomObject = GetComponent<RoomObject>();
        if( roomObject != null )
        {
            // The room is told directly and the RoomObject flagged as having sent its destroyed
            // message.
            roomObject.room.RoomObjectDestroyed( roomObject );
            roomObject.destroyedMessageAlreadySent = true;
        }

        if( OnSentryGunDestroyed != null )
        {
            OnSentryGunDestroyed( this );
        }
    }

    void OnCircuitTurnedOn()
    {
        status = Status.On;
    }
    
    void OnCircuitTurnedOff()
    {
        status = Status.Off;
        // Update stops too, and a running Fire loop ends at its next status check.
        enabled = false;
    }
}
