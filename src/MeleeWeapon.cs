using UnityEngine;

/// <summary>
/// Melee Weapon for enemies and arms.
/// Deals damage + direction when hits collider
/// </summary>
public class MeleeWeapon : MonoBehaviour
{
	public float damage;
	public WeaponType weaponType = WeaponType.Natural;
	/// <summary>
	/// Hit chance per contact: Random.value lies in [0,1), so 1 always hits, 0 never, 0.25 about a
	/// quarter of the time.
	/// </summary>
	public float accuracy = 1;
	public Transform damageDirectionReference;
	private Stats playerStats;
	
	private void Start()
	{
		var player = Player.Instance;
		if (player) {
			// Stats is taken from the player object itself, not its children.
			playerStats = player.GetComponent<Stats>();
		}
		else if (Debug.isDebugBuild) {
			Debug.LogError("unable to locate player in scene");
		}
	}
	
	/// <summary>
	/// Grab the trigger and prepare for possible collision
	/// </summary>
	public void Cock(bool cock)
	{
		// The trigger only registers hits while cocked; a hit disarms it until Cock(true) is
		// called again.
		collider.enabled = cock;
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "Player")
		{
			if (Random.value < accuracy) {
				// Damage direction is the opposite of the reference's forward.
				playerStats.OnDamage(damage, -damageDirectionReference.forward, weaponType);
			}
			
			// Hit. Immediately release the trigger to prevent further collisions
			this.collider.enabled = false;
		}
	}
}
