/*
 * Plays the required AudioSource after delay seconds when playOnAwake is set; Now plays
 * immediately.
 */
using UnityEngine;

[RequireComponent(typeof( AudioSource ))]
public class PlayAudioDelayed : MonoBehaviour
{
    public float delay;
    public bool playOnAwake;

    void Awake()
    {
        if( playOnAwake )
        {
            // Invoke finds Now by name, so renaming it breaks the delayed play.
            Invoke( "Now", delay );
        }
    }
    
    public void Now()
    {
        audio.Play();
    }
}
