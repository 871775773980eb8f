using UnityEngine;
using System.Collections;

/// <summary>
/// Handles the scenario where the player has died.
/// </summary>
public class PlayerDeathHandler : MonoBehaviour 
{
	public static string KEY_DATA_SPAWN_INDEX = "spawnIndex";
	public static string KEY_SHOWINTRO = "showIntro";
	
	public bool saveArmoryOnDeath = true;

	private Stats playerStats;
	private Player player;
	private Armory armory;
	private MissionController missionController;
	
	/// <summary>
	/// Initialization: grabs a reference to the player's Stats object and the MissionController.
	/// </summary>
	void Awake()
	{
		// Player, Stats and Armory are looked up in children, so they may sit below this object.
		missionController = FindObjectOfType(typeof(MissionController)) as MissionController;		
				
		player = GetComponentInChildren<Player>();
		playerStats = GetComponentInChildren<Stats>();		
		armory = GetComponentInChildren<Armory>();
	}
	
	void Start()
	{
		
	}
	  	
	/// <summary>
	/// Listen for player death message from the player's Stats object.
	/// </summary>
	void OnPlayerDied()
	{
		// Does nothing while this handler is disabled.
		if (enabled)
		{					
			PlayerMoveController pmc = GetComponent<PlayerMoveController>();
			pmc.enabled = false;
			
			FreeMovementMotor fmm = GetComponent<FreeMovementMotor>();
			fmm.enabled = false;
			// Kinematic, so physics no longer moves the body during the wait.
			rigidbody.isKinematic = true;
			
			StartCoroutine(FailMission());
		}
	}
	
	/// <summary>
	/// "Fail" the current mission.  Pauses for a few seconds, resets player stats to full health/armor, loads checkpoint data,
	/// and reloads the mission.
	/// </summary>
	/// <returns>Coroutine</returns>
	IEnumerator FailMission()
	{
		// Health and armor are restored and saved before the delay, so the reloaded mission starts
		// with full health and armor of 25.
		playerStats.health = playerStats.maxHealth;
		playerStats.armor = 25;		
		
		player.Progress = "infiltration";
		// Goes through the setter, so OnGenerationChanged fires.
		player.Generation++;
		
		DataManager dm = DataManager.instance;
		if (dm)
		{
			// Spawn index -1 and showIntro 1 are read on reload. Player.Load resets showIntro to
			// 0.
			dm.SetInt(KEY_DATA_SPAWN_INDEX, -1);		
			dm.SetInt(KEY_SHOWINTRO, 1);
		}
		
		VirtualGoodsManager vgm = VirtualGoodsManager.instance;
		if (vgm)
		{
			vgm.SaveToLocal();
		}
		
		playerStats.Save();
		player.Save();
		if (saveArmoryOnDeath)
			armory.Save();
		
		// Falls back to the menu scene when no MissionController was found.
		yield return new WaitForSeconds(3);
		
		if (missionController != null)
		{
			missionController.FailMission();
		}
		else
			Application.LoadLevel("menu");
	}
}
