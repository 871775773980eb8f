using UnityEngine;

public class PerFrameSpherecast : PerFrameCast
{
    public float radius = 1f;
    
    void Update()
    {
        var result = Physics.SphereCast( tr.position, radius, tr.forward, out hitInfo, Mathf.Infinity, layerMask );
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere( transform.position, radius );
    }
}
