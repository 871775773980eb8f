/*
 * Grows a shield from zero to its authored scale on activation and shrinks it back on
 * deactivation. Renderers are shown when growth starts and hidden when shrinking starts. Each
 * toggle stops the running coroutine first, so the two animations never fight over localScale.
 */
using System.Collections;
using UnityEngine;

public class PersonalForceFieldController : MonoBehaviour
{
    public float activationSpeed = 1f;
    public float deactivationSpeed = 1f;
    public Renderer[] renderers;
    
    private Vector3 sourceScale;
    private Transform me;
    
    void Awake()
    {
        me = transform;
        sourceScale = me.localScale;
    }
    
    void ActivateInvincibility()
    {
        StopAllCoroutines();
        StartCoroutine( Activate() );
    }

    IEnumerator Activate()
    {
        foreach( Renderer renderer in renderers )
        {
            renderer.enabled = true;
        }

        float startTime = Time.time;
        float currTime = 0;
        while( currTime <= 1f )
        {
            // The speed values act as durations: with activationSpeed 2, after one second currTime
            // is 0.5 and the shield is at half scale. The loop ends once currTime passes 1, and
            // Lerp clamps, so the last frame sets the full scale.
            currTime = ( Time.time - startTime ) / activationSpeed;
            me.localScale = Vector3.Lerp( Vector3.zero, sourceScale, currTime );
            yield return null;
        }
    }
    
    void DeactivateInvincibility()
    {
        StopAllCoroutines();
        StartCoroutine( Deactivate() );
    }
    
    IEnumerator Deactivate()
    {
        foreach( Renderer renderer in renderers )
        {
            renderer.enabled = false;
        }
        
        float startTime = Time.time;
        float currTime = 0;
        while( currTime <= 1f )
        {
            currTime = ( Time.time - startTime ) / deactivationSpeed;
            me.localScale = Vector3.Lerp( sourceScale, Vector3.zero, currTime );
            yield return null;
        }
    }
}
