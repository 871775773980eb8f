/*
 * Draws an animated laser beam with a LineRenderer and uses its capsule as a tripwire. Start casts
 * a single ray along the object's forward axis. Every Update uses that one result to scroll and
 * pulse the material, to size the beam end, texture tiling and capsule to the hit distance (200
 * units when nothing was hit), and to place the pointer cap at the hit. Player or Enemy colliders
 * that enter send OnLaserTripped to tripListener.
 */
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(CapsuleCollider))]
public class TripLaser : MonoBehaviour
{
	public GameObject   tripListener;
	public GameObject   pointer;
	public float        scrollSpeed = 0.5f;
	public float        pulseSpeed  = 1.5f;
	public float        noiseSize   = 1.0f;
	public float        maxWidth    = 0.5f;
	public float        minWidth    = 0.2f;
	
	private LineRenderer    lRenderer;
	private RaycastHit      hitInfo;
	private Material        material;
	private CapsuleCollider capsuleCollider;
	private float           aniDir  = 1.0f;
	private Vector3         capsuleCenter = Vector3.zero;
	
	private void Awake() 
	{
		// Laser is off by default
		enabled = false;
	}

	private void Start ()
	{
		capsuleCollider = (CapsuleCollider)collider;
		
		// Get the line renderer component
		lRenderer = gameObject.GetComponent<LineRenderer>();
		
		if (Application.isEditor == false)
		{
			material = renderer.material;
			// Application.isEditor is also true in the editor's play mode, so the material copy
			// and the animation loop are set up only in a built player. The editor animates the
			// shared material.
			StartCoroutine(ChoseNewAnimationTargetCoroutine());
		}
		else
			material = renderer.sharedMaterial;
		// look forward
		Physics.Raycast(transform.position, transform.forward, out hitInfo);
	}
	
	private IEnumerator ChoseNewAnimationTargetCoroutine()
	{
		while (true)
		{
			// Chose a new animation direction
			aniDir = aniDir * 0.9f + Random.Range(0.5f, 1.5f) * 0.1f;
			yield return null;
			// Chose a new minimum width for the laser beam
			minWidth = minWidth * 0.8f + Random.Range(0.1f, 1.0f) * 0.2f;
			
			//wait for up to two seconds
			yield return new WaitForSeconds(1.0f + Random.value * 2.0f - 1.0f);
		}
	}
	
	private void Update () 
	{
		var offset	= material.mainTextureOffset;
		var scale	= material.mainTextureScale;
		
		// Scroll main texture based on time
		offset.x += Time.deltaTime * aniDir * scrollSpeed;
		material.mainTextureOffset = offset;
		
		// Scroll second texture based on time and change scale of the noise texture
		material.SetTextureOffset("_NoiseTex", new Vector2(-Time.time * aniDir * scrollSpeed, 0));
		
		// Set the width of the laser beam
		var	value	= Mathf.PingPong(Time.time*pulseSpeed, 1.0f);
		
		//set the width modulate
		value = Mathf.Max(minWidth, value) * maxWidth;
		
		// Width ping-pongs between 0 and 1, is floored at minWidth and scaled by maxWidth, e.g.
		// 0.1 with minWidth 0.3 and maxWidth 0.5 gives 0.15.
		lRenderer.SetWidth(value,value);
		
		// If laser hits something, shorten it!
		if (hitInfo.transform)
		{
			// Apply collision on object laser hits
			lRenderer.SetPosition(1, hitInfo.distance * Vector3.forward);
			
			// Scale texture so it does not stretch out
			scale.x = 0.1f * hitInfo.distance;
			
			// One texture repeat per 10 units of beam, e.g. a 25-unit hit tiles 2.5 times, so the
			// pattern keeps its size.
			material.mainTextureScale = scale;
			material.SetTextureScale("_NoiseTex", new Vector2(0.1f * hitInfo.distance * noiseSize, noiseSize));
			
			// Scale collider so it keeps on colliding
			
			//change the center
			capsuleCenter.z = hitInfo.distance / 2;
			// With the center at half the hit distance on local z and the height equal to that
			// distance, a z-axis capsule spans from the laser origin to the hit.
			capsuleCollider.center = capsuleCenter;
			
			//change the height to hitInfo.distance
			capsuleCollider.height = hitInfo.distance;

			// Scale intersection cap
			if (pointer)
			{
				pointer.renderer.enabled = true;
				// To get a smooth edge between intersection cap and laser beam, 
				// we can not set point exactly on the collider.
				pointer.transform.position = hitInfo.point + (transform.position - hitInfo.point) * 0.01f;
				pointer.transform.rotation = Quaternion.LookRotation(hitInfo.normal, transform.up);
				
				//set x to be 90 degrees flat
				var angles = pointer.transform.eulerAngles;
				angles.x = 90.0f;
				pointer.transform.eulerAngles = angles;
			}
		}
		// If it don't, have it be long!
		else
		{
			if (pointer)
				pointer.renderer.enabled = false;
			
			var	distance	= 200.0f;
			
			lRenderer.SetPosition(1, distance * Vector3.forward);
			
			scale.x = 0.1f * distance;
			
			material.mainTextureScale = scale;
			material.SetTextureScale("_NoiseTex", new Vector2(0.1f * distance * noiseSize, noiseSize));
		}
	}
	
	// Notify when someone or something touches the laser beam
	private void OnTriggerEnter(Collider collider)
	{
		//check if the notification handler object exists
		if (tripListener != null)
		{
		
			if (collider.tag == "Player" || collider.tag == "Enemy")
			{
			
				//send the message to the intended recipient
				tripListener.SendMessage("OnLaserTripped");
				
			}
			
		}
		
	}
	
	/// <summary>
	/// Awake disables the component, so Update runs only while a camera can see the renderer.
	/// </summary>
	private void OnBecameVisible()
	{
		enabled = true;
	}
	
	private void OnBecameInvisible()
	{
		enabled = false;
	}
}
