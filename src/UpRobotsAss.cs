/*
 * Turns a robot's AutoFireMultiMuzzle fire into direct damage to the player while the player is in
 * this trigger. Start copies the fire rate, weapon type, hit volume and scaled damage per second,
 * then looks up the player's Stats and a hit sound for the player's physics material.
 */
using UnityEngine;

public class UpRobotsAss : MonoBehaviour
{
    public AutoFireMultiMuzzle robotAutoFireScript;
    public Collider    hurtPlayerCollider;
    public int		weaponCountMultiplier;
    
    private AudioClip   sound;
    private GameObject  player;
    private WeaponType  weaponType;
    private Stats targetHealth;
    private float       frequency;
    private float       lastDamageTime;
    private float       damagePerSecond;
    private float       hitSoundVolume;
    
    void Start()
    {
        if (robotAutoFireScript)
        {
            frequency       = robotAutoFireScript.frequency;
            weaponType      = robotAutoFireScript.weaponType;
            hitSoundVolume  = robotAutoFireScript.hitSoundVolume;
            // If weaponCountMultiplier is left at 0, every hit deals zero.
            damagePerSecond = robotAutoFireScript.damagePerSecond * weaponCountMultiplier;
        }
        
        player          = Player.instanceGO;
        
        if (player)
        {
            sound           = MaterialImpactManager.GetBulletHitSound(player.collider.sharedMaterial);
            targetHealth    = player.GetComponent<Stats>();
        }
    }
    
    void OnTriggerStay(Collider other)
    {
        // At most one hit per 1/frequency seconds, each worth damagePerSecond/frequency, e.g.
        // frequency 4 at 20 per second gives 5 damage every 0.25 s.
        if (robotAutoFireScript.firing && other.tag == "Player" && Time.time > lastDamageTime + 1.0f / frequency)
        {
            targetHealth.OnDamage(damagePerSecond / frequency, -transform.position, weaponType);    
            AudioSource.PlayClipAtPoint(sound, player.transform.position, hitSoundVolume);
            lastDamageTime = Time.time;
		}
    }

}
