/*
 * A Device that explodes when it receives OnLaserTripped, for example from a TripLaser whose
 * tripListener points at it. Awake pre-spawns hidden scorch marks. A trip spawns the explosion,
 * damages every Stats in range, shakes the camera and sends signalsOnDestroy, then hides the bomb
 * after 0.5 seconds and shows the scorch marks after scorchShowDelay. Circuit messages switch the
 * audio, the collider and the linked objects on or off.
 */
using UnityEngine;

public class TripLaserBomb : Device
{
    public LayerMask	damageLayers;
	public AnimationCurve	damageCurve;
    public float	damage			= 100.0f;
    public float	explosionRadius	= 6.0f;
	public bool		shakeCamera		= true;
	public bool		ignoreCameraDistanceForShake;
	public GameObject		explosionPrefab;
	public Transform 		spawnExplosionAt;
    public GameObject scorchMarkWallPrefab;
	public Transform	scorchWallRef;
    [HideInInspector]
    public GameObject scorchMarkWall;
    public GameObject scorchMarkFloorPrefab;
    public Transform    scorchFloorRef;
    [HideInInspector]
    public GameObject scorchMarkFloor;
    public float            scorchShowDelay   = 0.5f;
	public bool showWallScorchMark			  = true;
	public bool showFloorScorchMark			  = true;
	
    public GameObject[]     objectsControlledByCircuit;
    public SignalSender     signalsOnDestroy;
	
	protected override void Awake()
	{
		base.Awake();
		
		if (showFloorScorchMark && scorchMarkFloorPrefab)
		{
			// Created without a parent, so the marks outlast the bomb's own deactivation and
			// appear only through ShowScorch.
			scorchMarkFloor			= Instantiate(scorchMarkFloorPrefab, scorchFloorRef.position, scorchFloorRef.rotation) as GameObject;
			scorchMarkFloor.SetActiveRecursively(false);
		}
     
		if (showWallScorchMark && scorchMarkWallPrefab) {
			scorchMarkWall			= Instantiate(scorchMarkWallPrefab, scorchWallRef.position, scorchWallRef.rotation) as GameObject;
			scorchMarkWall.SetActiveRecursively(false);
		}
	}
	
    private void OnLaserTripped()
    {
		Instantiate(explosionPrefab, spawnExplosionAt.position, spawnExplosionAt.rotation);
        Invoke("Deactivate", 0.5f);

        Collider[] triggers = Physics.OverlapSphere(transform.position, explosionRadius, damageLayers);

        foreach (var trigger in triggers)
        {
            // Find closest interesting part of thing we hit
            var parentStats     = trigger.GetComponentInChildren<Stats>();
            
			// The curve is evaluated at the world distance from the hit collider's transform to
			// the bomb, e.g. damage 100 with a curve value of 0.4 at 3 units gives 40.
			if (parentStats)
	            parentStats.OnDamage(damage * damageCurve.Evaluate(Vector3.Distance(trigger.transform.position, transform.position)), -transform.forward, WeaponType.Explosive);
        }
        
		if (shakeCamera)
		{
			// The position is left out when distance should not matter; DontRequireReceiver avoids
			// an error if the main camera has no ShakeNow handler.
			if (ignoreCameraDistanceForShake == true)
			{
				Camera.main.SendMessage("ShakeNow", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
	            Camera.main.SendMessage("ShakeNow", transform.position, SendMessageOptions.DontRequireReceiver);
			}
		}
		
        Invoke("ShowScorch", scorchShowDelay);
        signalsOnDestroy.SendSignals(this);           
    }

    private void ShowScorch()
    {
		if (showFloorScorchMark && scorchMarkFloor)
		{
			scorchMarkFloor.SetActiveRecursively(true);
		}
		
		if (showWallScorchMark && scorchMarkWall)
		{
        	scorchMarkWall.SetActiveRecursively(true);
		}
    }

    private void Deactivate()
    {
        gameObject.SetActiveRecursively(false);
    }
    
    /// <summary>
    /// Re-arms the bomb: plays its audio, enables its collider and sets each controlled object's
    /// own active flag, while OnCircuitTurnedOff reverses all three.
    /// </summary>
    private void OnCircuitTurnedOn()
    {
        audio.Play();
        collider.enabled = true;
        
        foreach (var obj in objectsControlledByCircuit)
        {
            obj.active = true;   
        }
    }
    
    private void OnCircuitTurnedOff()
    {
        audio.Stop();
        collider.enabled = false;
        
        foreach (var obj in objectsControlledByCircuit)
        {
            obj.active = false;   
        }   
    }
}
