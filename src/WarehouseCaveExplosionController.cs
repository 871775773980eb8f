/*
 * When the object receives ExplodeCave, switches a set of scene objects to another state: it shows
 * or hides the listed renderers and activates or deactivates the listed object trees with all
 * their children.
 */
using UnityEngine;

public class WarehouseCaveExplosionController : MonoBehaviour
{
    public Renderer[] objectsToShow;
    public Renderer[] objectsToHide;
    public GameObject[] objectsToEnable;
    public GameObject[] objectsToDisable;
    
    private bool done;
    
    private void ExplodeCave()
    {
        if (Debug.isDebugBuild)
            Debug.Log("Cave exploded!");
        
        // The done flag makes the swap happen only once, while debug builds still log every call.
        if (done == false)
        {
            done = true;
            foreach (var renderer in objectsToShow)
            {
                renderer.enabled = true;
            }
            
            foreach (var renderer in objectsToHide)
            {
                renderer.enabled = false;
            }
            
            foreach (var go in objectsToEnable)
            {
                go.SetActiveRecursively(true);  
            }
            
            foreach (var go in objectsToDisable)
            {
                go.SetActiveRecursively(false);  
            }
        }
    }
}
