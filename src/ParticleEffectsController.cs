/*
 * Fires every emitter in levelUpEffects in one of two ways: a single burst of particlesToEmit
 * each, or continuous emission switched on for emitOverTime seconds and then off again by a
 * coroutine.
 */
using System.Collections;
using UnityEngine;

public class ParticleEffectsController : MonoBehaviour
{
    public ParticleEmitter[] levelUpEffects;
    public bool oneShot;
    public float emitOverTime;
    public int particlesToEmit;
    
    public void EmitParticles()
    {
        if( oneShot )
        {
            foreach( ParticleEmitter emitter in levelUpEffects )
            {
                emitter.Emit( particlesToEmit );
            }
        }
        else
        {
            StartCoroutine( EmitOverTime() );
        }
    }

    IEnumerator EmitOverTime()
    {
        foreach( ParticleEmitter emitter in levelUpEffects )
        {
            emitter.emit = true;
        }
        // For example, emitOverTime 1.5 keeps all emitters running for 1.5 seconds.
        yield return new WaitForSeconds( emitOverTime );
        
        foreach( ParticleEmitter emitter in levelUpEffects )
        {
            emitter.emit = false;
        }
    }   
}
