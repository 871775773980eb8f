/*
 * Shared state for per-frame casts: subclasses refresh hitInfo each Update, and GetHitInfo hands
 * out the latest result.
 */
using UnityEngine;

public abstract class PerFrameCast : MonoBehaviour
{
    public LayerMask layersToIgnore;
    protected RaycastHit hitInfo;
    protected Transform tr;
    protected int layerMask;
    
    void Awake()
    {
        tr = transform;
        // Inverting the mask makes casts hit every layer except the ignored ones; it is computed
        // once, so later edits to layersToIgnore have no effect.
        layerMask = ~layersToIgnore.value;
    }

    public RaycastHit GetHitInfo()
    {
        return hitInfo;
    }
}
