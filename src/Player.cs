using UnityEngine;
using System;
using VirtualGoodsFramework;

/// <summary>
/// Handles player infiltration progress, vitality kits, XP and levels.
/// </summary>
[RequireComponent(typeof(PlayerVitalityKitHandler))]
[RequireComponent(typeof(Stats))]
public class Player : MonoBehaviour, IGetSaved
{
	/// <summary>
	/// Values are stored as ints in PlayerPrefs and cast back in Start, so existing numbers must
	/// not be reordered.
	/// </summary>
	public enum Difficulty
	{
		Easy = 0,
		Normal = 1,
		Hard = 2,
		Rediculous = 3
	}
		
	public delegate void PlayerHandler(Player player);
	public delegate void PlayerIntHandler(Player player, int newValue);
	public delegate void PlayerVitalityKitUseHandler(VitalityKitType type);
			
	public static event PlayerHandler OnPlayerSpawned;
	
	public event PlayerIntHandler OnLevelChanged;		/// <summary> Called when the player's level changes. </summary>
	public event PlayerIntHandler OnXPChanged;			/// <summary> Called when the player's XP changes. </summary>
	public event PlayerIntHandler OnGenerationChanged;	/// <summary> Called when the player's generation changes. </summary>
	
	public event PlayerIntHandler OnHeadsChanged;
	public event PlayerVitalityKitUseHandler OnVitalityKitUsed;		///	<summary> Called when the player uses a vitality kit.</summary>
	
	public AudioClip levelUpClip;	// Sound effect played when player levels up
	public Renderer helmet;
	public FogOfWarRevealer fogOfWar;
	public ParticleEffectsController effectsController;
	
	public Difficulty defaultDifficulty = Difficulty.Hard;
	
	public int xpFactor = 100;			// Amount of XP gained per level. At Xp >= this, the player levels up.
	public int healthPerLevel = 2;      // Number of health points player gains on each level up
	public int armorPerLevel = 1;       // Number of armor points player gains on each level up
	public bool fullHealAtLevelUp = true;  // Whether to heal back to full health on level up
	
	int healthKitQuantityInstance = 0;
	int armorKitQuantityInstance = 0;
	int stimKitQuantityInstance = 0;
	
	int xp = 0;
	int heads = 0;
	int xpForNextLevel;
	string progress = "infiltration";
	int level = 1;	
	int generation = 1;
		
	public static GameObject instanceGO;			/// <summary> Caching for the static Instance property. </summary>
	static	Player	instance;						/// <summary> Static reference to the player. </summary>
	
	Stats  				playerStats;				/// <summary> The player's stats (health, armor, damage, invincible, etc.) </summary>
	Armory 				armory;
	PlayerVitalityKitHandler playerVitalityKitHandler; 	/// <summary> Component that handles player use of vitality kits. </summary>
	VirtualGood 		healthKits;
	VirtualGood 		armorKits;
	VirtualGood 		stimKits;
	VirtualGoodsManager vgm;
	
	Difficulty difficulty;
	
	MissionController missionController;		/// <summary> MissionController component handles mission logic. </summary>
	
	/// <summary>
	/// When the player spawns in, performs necessary initialization, and restores saved data.
	/// </summary>
	void Awake()
	{				
		// Static and overwritten on every Awake, so it points at the most recently spawned player.
		instanceGO = gameObject;
						
		playerStats = GetComponent<Stats>();
		playerVitalityKitHandler = GetComponent<PlayerVitalityKitHandler>();
		
		armory = GetComponent<Armory>();		
		
		missionController = MissionController.Instance;

		difficulty = defaultDifficulty;
			
		// Add profile to GameSaveManager object
		GameSaveManager gsm = GameSaveManager.Instance;
		// Load runs whether or not a save manager exists; registration only decides whether it can
		// save this player.
		if (gsm != null)
			gsm.Add(this);
		
		// Load profile
		Load();

		// The kit goods may stay null if the manager or a named good is missing; the kit quantity
		// getters and Save check for that.
		vgm = VirtualGoodsManager.instance;
		if (vgm != null)
		{
			healthKits = vgm.FindGoodByName("health_kit");
			armorKits = vgm.FindGoodByName("armor_kit");
			stimKits = vgm.FindGoodByName("stim_kit");
			VirtualGood bs = vgm.FindGoodByName("bioscanner");
			// Owning a bioscanner shows the helmet and widens the fog reveal by 2. Both helmet and
			// fogOfWar must be assigned.
			if (bs != null && bs.quantity > 0)
			{
				helmet.enabled = true;
				fogOfWar.radius += 2;
			}
		}
		
		// Send a message notifying listeners that player has spawned
		if (OnPlayerSpawned != null)
			OnPlayerSpawned(this);		
	}
	
	/// <summary> Get Player prefab instance. </summary>
	public static Player Instance
	{
		get
		{
			// Unity's overloaded bool test, so a destroyed player is looked up again.
			if (!instance)
				instance = FindObjectOfType(typeof(Player)) as Player;			
			return instance;
		}
	}
	
	/// <summary>
	/// Saves this player's data to disk.
	/// </summary>
	public void Save()
	{
		DataManager dm = DataManager.instance;
		dm.SetInt("level", level);
		dm.SetInt("xp", xp);	
		dm.SetInt("generation", generation);
		dm.SetInt("heads", heads);
		dm.SetString("progress", progress);
		
		// Kits picked up during this run are moved to the persistent goods here.
		if (healthKits != null)
		{
			healthKits.Give(healthKitQuantityInstance);
			healthKitQuantityInstance = 0;
		}
		if (armorKits != null)
		{
			armorKits.Give(armorKitQuantityInstance);
			armorKitQuantityInstance = 0;
		}
		if (stimKits != null)
		{
			stimKits.Give(stimKitQuantityInstance);
			stimKitQuantityInstance = 0;
		}
	}
	
	/// <summary>
	/// Loads player data from disk.
	/// </summary>
	public void Load()
	{			
		DataManager dm = DataManager.instance;
		
		level = dm.GetInt("level", 1);
		xp = dm.GetInt("xp", 0);
		generation = dm.GetInt("generation", 1);
		heads = dm.GetInt("heads", 0);
		
		progress = dm.GetString("progress", "infiltration");
	
		// Loading clears the intro flag that PlayerDeathHandler sets to 1 on death.
		dm.SetInt("showIntro", 0);	
	}
			
	/// <summary> Initialize XP and level data at start of game run. </summary>
	void Start()
	{
		xpForNextLevel = xpFactor;
		// The threshold is cumulative. With xpFactor 100 and level 3 it is 100 + 200 + 300 = 600,
		// matching what LevelUp adds per level.
		for (int cnt = 2; cnt <= level; cnt++)
			xpForNextLevel += (cnt * xpFactor);
		
		// The stored setting, default Normal, replaces defaultDifficulty from Awake. Code that
		// runs before Start sees the default.
		difficulty = (Difficulty) PlayerPrefs.GetInt("difficulty", (int)Difficulty.Normal);
		
		// adjust for difficulty
		switch(difficulty)
		{
			case Difficulty.Easy:
				playerStats.naturalWeaponM = 0.75f;
				playerStats.ballisticWeaponM = 0.75f;
				playerStats.energyWeaponM = 0.75f;
				playerStats.explosiveWeaponM = 0.75f;
				break;
				
			case Difficulty.Normal:
				playerStats.naturalWeaponM = 1;
				playerStats.ballisticWeaponM = 1;
				playerStats.energyWeaponM = 1;
				playerStats.explosiveWeaponM = 1;
				break;

			case Difficulty.Hard:
				playerStats.naturalWeaponM = 1;
				playerStats.ballisticWeaponM = 1;
				playerStats.energyWeaponM = 1;
				playerStats.explosiveWeaponM = 1;
				break;
				
			case Difficulty.Rediculous:
				playerStats.naturalWeaponM = 1.5f;
				playerStats.ballisticWeaponM = 1.5f;
				playerStats.energyWeaponM = 1.5f;
				playerStats.explosiveWeaponM = 1.5f;
				break;
		}
		
		// Scales each weapon's own damagePerSecond in place. Hard leaves it unchanged.
		foreach (Armory.Weapon weapon in armory.weapons)
		{
			AutoFire autoFire = weapon.AutoFire;
			if (autoFire != null)
			{
				switch(difficulty)
				{
					case Difficulty.Easy:
						autoFire.damagePerSecond *=2;
					break;
					
					case Difficulty.Normal:
						autoFire.damagePerSecond *=1.5f;
					break;
							
					case Difficulty.Rediculous:
						autoFire.damagePerSecond *= 0.75f;
						break;
				}
			}				
				
		}		
	}
	
	/// <summary>
	/// Listen for enemies to tell us that we've killed them so we can get their XP value.
	/// </summary>
	void OnEnable()
	{
		Enemy.OnEnemyKilled += HandleEnemyOnEnemyKilled;
		SentryGun.OnSentryGunDestroyed += HandleSentryGunOnSentryGunDestroyed;
	}

	void OnDisable()
	{
		Enemy.OnEnemyKilled -= HandleEnemyOnEnemyKilled;
		SentryGun.OnSentryGunDestroyed -= HandleSentryGunOnSentryGunDestroyed;
	}
	
	/// <summary>
	/// Reset the player's level and XP back to 0.
	/// </summary>
	void Reset()
	{
		// Unity also calls Reset in the editor when the component is added or reset. Health and
		// armor are not touched and nothing is saved.
		level = 1;
		xp = 0;
		xpForNextLevel = xpFactor;
		if (OnLevelChanged != null)
			OnLevelChanged(this, level);
		if (OnXPChanged != null)
			OnXPChanged(this, xp);
	}
	
	/// <summary>
	/// Public method to reset the player's XP.
	/// </summary>
	public void ResetXP()
	{
		Reset();
	}
		
	/// <summary>
	/// In-game difficulty setting (can be set from menu before starting a game run).
	/// </summary>
	/// <value>The difficulty.</value>
	public Difficulty GameDifficulty
	{
		get 
		{
			return difficulty;
		}
	}
	
	/// <summary>
	/// Awards some number of XP to the player. Handles when the player reaches leveling up.
	/// </summary>
	/// <param name="amount">amount of XP to award the player</param>
	public void AwardXP(int amount)
	{		
		// Zero or negative awards are ignored and raise no event.
		if (amount > 0)
		{
			// Hard keeps the full amount. The cast truncates: 5 XP on Easy becomes 2, and 1 XP
			// becomes 0.
			switch(difficulty)
			{
				case Difficulty.Easy:
					amount = (int) (amount * 0.5f);
					break;
				
				case Difficulty.Normal:
					amount = (int) (amount * 0.75f);
					break;
				
				case Difficulty.Rediculous:
					amount = (int) (amount * 1.25f);
					break;
			}
			
	        xp += amount;
	        // At most one level per award. Example: threshold 100, xp 90 + 30 = 120 gives one
	        // level and xp 20.
	        if (xp >= xpForNextLevel)
	        {
		        // carry over the remainder
		        int remainder = xp - xpForNextLevel;				             
		        // LevelUp sets xp to 0, so the remainder must be taken before the call and
		        // restored after it.
		        LevelUp(1);
		        xp = remainder;
	        }
			
			if (OnXPChanged != null)
				OnXPChanged(this, xp);
		}
	}

	/// <summary>
	/// Levels the player up a number of times.
	/// </summary>
	/// <param name="cnt">the number of times to level up the player</param>
	public void LevelUp(int cnt)
	{
		for (int cur = 0; cur < cnt; cur++)
		{
			if (levelUpClip)
				AudioSource.PlayClipAtPoint(levelUpClip, transform.position);	
			
			level++;
			xp = 0;
			// Level has already been incremented: going from 2 to 3 adds 3 * 100 = 300 to the
			// threshold.
			xpForNextLevel += (level * xpFactor);		
			playerStats.maxHealth += healthPerLevel;
			
			if (fullHealAtLevelUp)
				playerStats.HealFull();
			else
				playerStats.HealthMod(healthPerLevel, true);
			
			playerStats.maxArmor += armorPerLevel;
			
			// Broadcast a message to notify other parts of the code that the player leveled up			
			SendMessage("OnLeveledUp", SendMessageOptions.DontRequireReceiver);
	
			// Save player's max health, max armor, level, and xp to disk so they will not be lost
			DataManager dm = DataManager.instance;
			// Saved on every iteration, so a partial multi-level gain is already on disk.
			dm.SetInt("level", level);
			dm.SetInt("xp", xp);
			dm.SetFloat("maxHealth", playerStats.maxHealth);
			dm.SetFloat("maxArmor", playerStats.maxArmor);
			
			effectsController.EmitParticles();
		}
		
		// Raised once, with the final level, after all iterations.
		if (OnLevelChanged != null)
			OnLevelChanged(this, level);
	}
	
	/// <summary> The player's level. </summary>
	public int Level
	{
		get { return level; }
	}
	
	/// <summary> The player's XP. </summary>
	public int XP
	{
		get { return xp; }
	}
	
	/// <summary> The number of unique enemy heads collected. </summary>
	public int Heads
	{
		get { return heads; }
		set
		{
			// Changing heads also updates the mission controller, when there is one, before
			// listeners are told.
			heads = value;
			if (missionController != null)
				missionController.Heads = value;
			if (OnHeadsChanged != null)
				OnHeadsChanged(this, heads);
		}
	}
	
	/// <summary>
	/// Quantity of a given kit type the player currently has.
	/// </summary>
	/// <param name="type">a vitality kit type</param>
	/// <returns>the player's quantity of kits</returns>
	public int KitQuantity(VitalityKitType type)
	{
		switch(type)
		{
			case VitalityKitType.Health: return HealthKitQuantity;
			case VitalityKitType.Armor:  return ArmorKitQuantity;
			case VitalityKitType.Stim:	 return StimKitQuantity;
		}
		// Unknown kit types count as none.
		return 0;
	}
	
	/// <summary> Number of health kits the player has. </summary>
	public int HealthKitQuantity
	{
		get 
		{ 
			// Total is the kits picked up this run plus those owned as a store good.
			int count = healthKitQuantityInstance;
			if (healthKits != null)
			{
				count += healthKits.quantity;
			}
			return count; 
		}
	}
	
	public void AddHealthKit(int amount)
	{
		healthKitQuantityInstance += amount;
	}
	
	/// <summary> Number of armor kits the player has. </summary>
	public int ArmorKitQuantity
	{
		get 
		{
			int count = armorKitQuantityInstance;
			if (armorKits != null)
			{
				count += armorKits.quantity;
			}			
			return count; 
		}
	}
	
	public void AddArmorKit(int amount)
	{
		armorKitQuantityInstance += amount;
	}

	/// <summary> Number of stim kits the player has. </summary>
	public int StimKitQuantity
	{
		get 
		{
			int count = stimKitQuantityInstance;
			if (stimKits != null)
			{
				count += stimKits.quantity;
			}			
			return count; 
		}
	}
	
	public void AddStimKit(int amount)
	{
		stimKitQuantityInstance += amount;
	}
		
	/// <summary> Counts a collected head. </summary>
	void PickupHead()
	{
		Heads++;
	}

	/// <summary> Amount of XP needed to reach the next level. </summary>
	public int XPForNextLevel
	{
		get { return xpForNextLevel; }
	}
	

	/// <summary>
	/// The player's generation.
	/// </summary>
	/// <value>The generation.</value>
	public int Generation
	{
		get
		{
			return generation;
		}
		
		set
		{
			generation = value;
			if (OnGenerationChanged != null)
				OnGenerationChanged(this, generation);			
		}
	}
		
	/// <summary>
	/// The player's infiltration progress level.
	/// </summary>
	/// <value>The progress.</value>
	public string Progress
	{
		get
		{
			return progress;
		}
		
		set
		{
			progress = value;
		}
	}
	
	/// <summary>
	/// Event handler for when an enemy was killed -- so we can add XP.
	/// </summary>
	/// <param name="enemy">the Enemy that was killed</param>
	void HandleEnemyOnEnemyKilled(Enemy enemy)
	{
		AwardXP(enemy.XP);
	}
	
	void HandleSentryGunOnSentryGunDestroyed(SentryGun sentryGun)
	{
		AwardXP(sentryGun.XP);		
	}
	
	/// <summary>
	/// Uses a vitality kit of the given type
	/// </summary>
	/// <param name="type">Vitality kit type</param>
	public void UseKit(VitalityKitType type)
	{
		switch(type)
		{
			case VitalityKitType.Health:
				// Refused at full health so no kit is wasted. Kits from this run are spent before
				// store goods.
				if (HealthKitQuantity > 0 && playerStats.health < playerStats.maxHealth)
				{
					playerVitalityKitHandler.OnVitalityKitUsed(type); // this should be handled by some centralized messaging system
					if (healthKitQuantityInstance > 0)
						healthKitQuantityInstance--;
					else
						healthKits.Spend(1);
					if (OnVitalityKitUsed != null)
						OnVitalityKitUsed(type);
				}
				break;
			
			case VitalityKitType.Armor:
				// Refused at full armor. Kits from this run are spent before store goods.
				if (ArmorKitQuantity > 0 && playerStats.armor < playerStats.maxArmor)
				{
					playerVitalityKitHandler.OnVitalityKitUsed(type); // this should be handled by some centralized message system
					if (armorKitQuantityInstance > 0)
						armorKitQuantityInstance--;
					else
						armorKits.Spend(1);
					if (OnVitalityKitUsed != null)
						OnVitalityKitUsed(type);
				}
				break;
			
			case VitalityKitType.Stim:
				// Refused while already invincible.
				if (StimKitQuantity > 0 && !playerStats.invincible)
				{
					playerVitalityKitHandler.OnVitalityKitUsed(type); // this should be handled by some centralized message system
					if (stimKitQuantityInstance > 0)
						stimKitQuantityInstance--;
					else
						stimKits.Spend(1);
					if (OnVitalityKitUsed != null)
						OnVitalityKitUsed(type);
				}
				break;
		}		
	}
	
	/// <summary> The player's Stats object. </summary>
	public Stats Stats
	{
		get {
			return playerStats;
		}
	}
}
