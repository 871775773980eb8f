/*
 * Overrides the impact sound to play hitClip at the hit point with the inherited hitSoundVolume,
 * staying silent with no clip.
 */
using UnityEngine;

public class PlasmaBullet : RealBullet
{
    public AudioClip hitClip;

    protected override void PlayAudio( Vector3 whereAt )
    {
        if( hitClip != null )
        {
            AudioSource.PlayClipAtPoint( hitClip, whereAt, hitSoundVolume );
        }
    }
}
