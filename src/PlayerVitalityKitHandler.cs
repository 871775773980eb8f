/*
 * Applies a used vitality kit to the Stats on the same object and reports the result. Health and
 * armor kits change the stats and then raise a static event with the amount actually gained, so
 * listeners hear about a kit used by any instance. A stim kit turns on invincibility, tells this
 * object and its children through BroadcastMessage, and schedules the matching shutdown after
 * stimKitDuration seconds.
 */
using UnityEngine;

[RequireComponent(typeof(Stats))]
/// <summary>
/// Listens to VitalityKit objects for OnKitUsed notifications and applies them respectively.
/// </summary>
public class PlayerVitalityKitHandler : MonoBehaviour {

    public delegate void PlayerVitalityKitStatChangeHandler(float delta);
    public static event PlayerVitalityKitStatChangeHandler OnHealthKitUsed;
    public static event PlayerVitalityKitStatChangeHandler OnArmorKitUsed;

	private Stats playerStats;
	public int armorKitApplication = 50;
	public float stimKitDuration = 15;
	
	void Awake () {
		playerStats = GetComponent<Stats>();
	}

	public void OnVitalityKitUsed(VitalityKitType kitType) {
		switch (kitType) {
			case VitalityKitType.Health:
                float preHealth = playerStats.health;
				playerStats.HealFull();

                if (OnHealthKitUsed != null)
                {
                    // The delta is measured after healing, so it is the real gain: health going
                    // from 40 to 100 reports 60.
                    OnHealthKitUsed(playerStats.health - preHealth);
                }
				break;
			case VitalityKitType.Armor:
                float preArmor = playerStats.armor;
				playerStats.ArmorMod(armorKitApplication, true);
                if (OnArmorKitUsed != null)
                {
                    OnArmorKitUsed(playerStats.armor - preArmor);
                }
				break;
			case VitalityKitType.Stim:
				EnableInvincible();
				// Invoke finds the method by its name string, so renaming DisableInvincible would
				// silently stop invincibility from ending.
				Invoke("DisableInvincible", stimKitDuration);
				break;
		}
	}

	private void EnableInvincible() {
		playerStats.IsInvincible = true;
		// The personal force field below the player grows in.
		BroadcastMessage("ActivateInvincibility", SendMessageOptions.DontRequireReceiver);
	}

	private void DisableInvincible() {
		BroadcastMessage("DeactivateInvincibility", SendMessageOptions.DontRequireReceiver);
		playerStats.IsInvincible = false;
	}
}
