/*
 * Turns a turret's AutoFireMultiMuzzle fire into direct damage to the player. Start copies the
 * turret's fire rate, weapon type, hit volume and damage per second, then looks up the player's
 * Stats and a hit sound for the player's physics material. Trigger entry and exit tell the turret
 * script whether something is inside.
 */
using UnityEngine;

public class UpTurretsAss : MonoBehaviour
{
    public AutoFireMultiMuzzle turretAutofireScript;
    public Collider    hurtPlayerCollider;
    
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
        if (turretAutofireScript)
        {
            frequency       = turretAutofireScript.frequency;
            weaponType      = turretAutofireScript.weaponType;
            hitSoundVolume  = turretAutofireScript.hitSoundVolume;
            damagePerSecond = turretAutofireScript.damagePerSecond;
        }
        
        player          = Player.instanceGO;
        
        if (player)
        {
            sound           = MaterialImpactManager.GetBulletHitSound(player.collider.sharedMaterial);
            targetHealth    = player.GetComponent<Stats>();
        }
    }
    
    /// <summary>
    /// Entry and exit of any collider set playerUpMyAss; no tag is checked.
    /// </summary>
    void OnTriggerEnter()
    {
        turretAutofireScript.playerUpMyAss  = true;
    }
    
    void OnTriggerExit() {
        
        turretAutofireScript.playerUpMyAss  = false;
    }
    
    void OnTriggerStay(Collider other)
    {
        // No tag is checked here either, so any collider inside drives damage to the player, e.g.
        // frequency 5 at 10 per second gives 2 every 0.2 s; a frequency of 0 makes the wait
        // infinite and deals no damage.
        if ( turretAutofireScript.firing && Time.time > lastDamageTime + 1.0f / frequency)
        {
            targetHealth.OnDamage(damagePerSecond / frequency, -transform.position, weaponType);    
            AudioSource.PlayClipAtPoint(sound, player.transform.position, hitSoundVolume);
            lastDamageTime = Time.time;
        }       
    }

}
