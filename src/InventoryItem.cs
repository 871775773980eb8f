/*
 * A collectable that adds its quantity of health, armor or stim kits to Player.Instance. It then
 * announces the id and the player's resulting kit total through a static event, plays its sound,
 * raises the mission pickup count and switches itself off. Start counts it toward TotalPickups.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour
{
    public delegate void InventoryItemHandler( string itemId, int quantity );
    public static event InventoryItemHandler OnInventoryItemPickedUp;
    public string itemId;
    public AudioSource audioSource;
    public int quantity = 1;

    void Awake()
    {
        gameObject.layer = LayerMask.NameToLayer( "Player" );
    }

    void Start()
    {
        MissionController missionController = MissionController.Instance;
        if( missionController != null )
        {
            missionController.TotalPickups += 1;
        }
    }

    void OnTriggerEnter( Collider other )
    {
        if( other.tag == "Player" )
        {
            int count = 0;

            Player player = Player.Instance;
            if( player )
            {
                // Matching is by substring in this order, so an id containing both "health" and
                // "armor" counts as health; an id matching none adds nothing.
                if( itemId.Contains( "health" ) )
                {
                    player.AddHealthKit( quantity );
                    count = player.HealthKitQuantity;
                }
                else if( itemId.Contains( "armor" ) )
                {
                    player.AddArmorKit( quantity );
                    count = player.ArmorKitQuantity;
                }
                else if( itemId.Contains( "stim" ) )
                {
                    player.AddStimKit( quantity );
                    count = player.StimKitQuantity;
                }
            }

            // count is the player's new total, not the amount picked up; it stays 0 with no player
            // or no match, and the event still fires.
            if( OnInventoryItemPickedUp != null )
            {
                OnInventoryItemPickedUp( itemId, count );
            }
            audioSource.Play();

            MissionController missionController = MissionController.Instance;
            if( missionController != null )
            {
                missionController.Pickups += 1;
            }
            
            gameObject.active = false;
        }
    }


}
