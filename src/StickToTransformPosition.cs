/*
 * Copies stickTo's world position in LateUpdate, after other Update moves.
 */
using UnityEngine;

public class StickToTransformPosition : MonoBehaviour
{
	public Transform stickTo;
	
	private Transform me;
	
	private void Awake()
	{
		me = transform;
	}
	
	private void LateUpdate()
	{
		me.position = stickTo.position;
	}
}
