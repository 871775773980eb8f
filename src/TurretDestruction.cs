/*
 * Leaves wreckage when its object receives OnKilled. The scorch marks created hidden in Awake are
 * moved under the object, given a random yaw and shown. Each destruction prefab is spawned just
 * above the object, and the optional box collider is disabled.
 */
using System;
using UnityEngine;

public class TurretDestruction : MonoBehaviour
{
    public GameObject[] destructionPrefabs;
    public GameObject[] scorchMarkPrefabs;
    public Collider    box;
    [HideInInspector][NonSerialized]
    public GameObject[] scorchMarks;
    
    private void Awake()
    {
        scorchMarks = new GameObject[scorchMarkPrefabs.Length];
        
        for (var i = 0; i < scorchMarkPrefabs.Length; ++i)
        {
            scorchMarks[i]          = Instantiate(scorchMarkPrefabs[i], Vector3.zero, transform.rotation) as GameObject;
            scorchMarks[i].active   = false;  
        }
    }
    
    private void OnKilled()
    {
        // The closest bounds point to a spot 100 units below is on the bottom face under the
        // pivot; the marks go 0.1 above it.
        Vector3 floorHitPoint   = collider.ClosestPointOnBounds(transform.position - Vector3.up * 100);      
              
        foreach (var scorchMark in scorchMarks)
        {
            scorchMark.active               = true;
            scorchMark.transform.position   = floorHitPoint + Vector3.up * 0.1f;
            
            Vector3 rotationVector = Vector3.zero;
            // Only yaw is set, a separate 0–90 degrees for each mark, replacing the rotation given
            // at instantiation.
            rotationVector.y = UnityEngine.Random.Range(0f, 90f);
            scorchMark.transform.eulerAngles = rotationVector;
        }
        
        foreach (var destructionPrefab in destructionPrefabs)
        {
            Instantiate(destructionPrefab, transform.position + Vector3.up * 0.1f, transform.rotation);
        }
        
        if (box != null)
        {
            box.enabled = false;
        }
    }
}
