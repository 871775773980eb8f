using UnityEngine;

public class PerFrameRaycast : PerFrameCast
{
    void Update()
    {
        var result = Physics.Raycast( tr.position, tr.forward, out hitInfo, Mathf.Infinity, layerMask );
    }
}
