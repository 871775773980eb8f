/*
 * A pickup that gives the named weapon's ammo to the Armory on the Player-tagged object and plays
 * its clip at its own position. It also reports to the MissionController twice: at Start it raises
 * TotalPickups, and on collection it raises Pickups.
 */
using UnityEngine;

public class ArmoryItem : MonoBehaviour
{
    public string weaponName;
    public int ammo;
    public AudioClip audioClip;
    public bool oneTimeUse = true;
    
    protected virtual void Awake()
    {
        gameObject.layer = LayerMask.NameToLayer( "Player" );
    }

    void Start()
    {
        MissionController missionController = MissionController.Instance;
        if( missionController != null )
        {
            ++missionController.TotalPickups;
        }
    }
    
    void OnTriggerEnter(Collider other)
    {
        if( other.tag == "Player" )
        {
            Armory armory = other.gameObject.GetComponentInChildren<Armory>();
            if( armory != null )
            {
                armory.AddAmmo( weaponName, ammo );
            }
            else if( Debug.isDebugBuild )
            {
                Debug.LogError( "unable to locate armory on player" );
            }

            AudioSource.PlayClipAtPoint( audioClip, transform.position );

            MissionController missionController = MissionController.Instance;
            if( missionController != null )
            {
                ++missionController.Pickups;
            }

            if( oneTimeUse )
            {
                // Deactivating the whole hierarchy stops further triggers; with oneTimeUse off the
                // item stays and counts another pickup on every entry.
                gameObject.SetActiveRecursively(false);
            }
        }
    }
}
