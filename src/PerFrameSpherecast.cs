/*
 * Sweeps a sphere of the given radius forward each frame, so colliders within that radius of the
 * line also register; the gizmo shows the radius when selected.
 */
using UnityEngine;

public class PerFrameSpherecast : PerFrameCast
{
    public float radius = 1f;
    
    void Update()
    {
        Physics.SphereCast( tr.position, radius, tr.forward, out hitInfo, Mathf.Infinity, layerMask );
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere( transform.position, radius );
    }
}
