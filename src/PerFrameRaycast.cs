/*
 * Casts an unbounded ray along this transform's forward axis each frame, skipping ignored layers,
 * and stores the hit.
 */
using UnityEngine;

public class PerFrameRaycast : PerFrameCast
{
    void Update()
    {
        Physics.Raycast( tr.position, tr.forward, out hitInfo, Mathf.Infinity, layerMask );
    }
}
