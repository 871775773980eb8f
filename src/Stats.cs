using UnityEngine;
using System.Collections;

/// <summary>
/// Health, armor and ammo of an entity; also generates a damage particle.
/// </summary>
public class Stats : MonoBehaviour, IGetSaved
{
	/// <summary>
	/// Should the item be recorded in the save data
	/// </summary>
	public bool isPersisted;
	
	public delegate void StatsHandler(Stats stats);

	public delegate void StatsFloatHandler(Stats stats, float newValue);
	
	public delegate void StatsBoolHandler(Stats stats, bool newValue);
	
	public event StatsFloatHandler OnHealthChanged;
	
	public event StatsFloatHandler OnArmorChanged;

	public event StatsBoolHandler OnInvinsibleChanged;

	public event StatsHandler OnDied;
	
	public float maxHealth = 100;
	
	public float health = 100;
	
	public float healthRegenerateSpeed = 0.1f;

	public bool regenerateHealth;
	
	public float maxArmor;

	public float armor;
	
	public float armorAbsorptionFactor = 1;
	
	public PlaySound armorSound;
	
	public int maxAmmo = 1000;
	
	public int ammo = 100;
	
	public float naturalWeaponM = 1, ballisticWeaponM = 1, energyWeaponM = 1, explosiveWeaponM = 1, chemicalWeaponM = 1;

	public GameObject damagePrefab;
	
	public float damageEffectMultiplier = 1;
	
	public bool damageEffectCentered = true; // true applies damage from center of object
		
	public Transform damageEffectTransform; // this sets the parent of the particle effect, useful for rotating in the direction of attack

	public GameObject scorchMarkPrefab;

	[HideInInspector]
	public GameObject scorchMark;

	public SignalSender damageSignals;

	public SignalSender dieSignals;

	public bool reportToMissionController = true;
		
	float lastDamageTime;
	
	float damageEffectCenterYOffset;
	
	float colliderRadiusHeuristic = 1;
	
	ParticleEmitter damageEffect;
	
	public bool fullyRegenerated;
	
	public bool invincible;

	public bool dead;

	public Transform invincibleField;
	
	void Awake()
	{
		if (damagePrefab)
		{
	        // damage facing direction
            if (damageEffectTransform == null)
            {
                damageEffectTransform = transform;
            }

            // The effect sits at the origin of damageEffectTransform, so it turns with it.
            GameObject go = Spawner.Spawn(damagePrefab, Vector3.zero, Quaternion.identity);
			go.transform.parent = damageEffectTransform;
			go.transform.localPosition = Vector3.zero;
			damageEffect = go.particleEmitter;
			
			// determine how to center effect
			Vector2 size = new Vector2(collider.bounds.extents.x, collider.bounds.extents.z);
			// Half the horizontal diagonal of the bounds: extents x=1, z=1 give 1.414*0.5 = 0.707.
			colliderRadiusHeuristic = size.magnitude*0.5f;
			damageEffectCenterYOffset = collider.bounds.extents.y;
		}

		// create an instance of the scorch mark, start it off disabled so it doesn't linger
		if (scorchMarkPrefab)
		{			
			scorchMark = Instantiate(scorchMarkPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			// Starts inactive and is shown and placed on the first hit that gets past armour.
			scorchMark.active = false;
		}	

        if (invincibleField)
        {
            invincibleField.gameObject.SetActiveRecursively(false);
        }

        // Registers with the save manager, then loads at once. Keys have no per-object part, so
        // every persisted Stats reads and writes the same values. Missing keys load as
        // 100/100/100/25.
        if (isPersisted)
        {
            //Add itself to save manager (singleton), if it exists
            GameSaveManager gsm = GameSaveManager.Instance;
            if(gsm != null) 
            {
                gsm.Add(this);
            }
            Load();
        }   
	}

	void Start()
	{
		// Stays disabled until a hit enables it; Update and regeneration run only while enabled.
		enabled = false;

		// Only non-Player objects with an Enemy count toward the mission total.
		if (reportToMissionController && tag != "Player" && GetComponent<Enemy> () != null)
		{
			MissionController mc = MissionController.Instance;
			if (mc != null)
				mc.TotalEnemies++;
		}
	}
	
	public void Save() {
		DataManager dm = DataManager.instance;
	
		dm.SetFloat( "maxHealth", maxHealth );
		dm.SetFloat( "health", health );
		dm.SetFloat( "maxArmor", maxArmor );		
		dm.SetFloat( "armor", armor );			
	}
	
	public void Load() {
		DataManager dm = DataManager.instance;
	
		maxHealth = dm.GetFloat( "maxHealth", 100f );
		health = dm.GetFloat( "health", 100f );
		maxArmor = dm.GetFloat( "maxArmor", 100f );		    
		armor = dm.GetFloat( "armor", 25f );
	}
		
	/// <summary>
	/// Invincible, dead or non-positive hits return before anything changes. Weapon multipliers
	/// apply before armour.
	/// </summary>
	public void OnDamage(float amount, Vector3 fromDirection, WeaponType weaponType)
	{
		if (invincible)
			return;
		
		// already dead
		if (dead)
			return;
		
		// this should never happen, but put here as a last effort to prevent friendly fire
		if (amount <= 0)
			return;
		
		// calculate weapon mods
		switch (weaponType)
		{
		case WeaponType.Natural:
			amount *= naturalWeaponM;
			break;
		case WeaponType.Ballistic:
			amount *= ballisticWeaponM;
			break;
		case WeaponType.Energy:
			amount *= energyWeaponM;
			break;
		case WeaponType.Explosive:
			amount *= explosiveWeaponM;
			break;
		case WeaponType.Chemical:
			amount *= chemicalWeaponM;
			break;
		}
		
		// calculate armor mods
		if (armor>0)
		{
			amount *= armorAbsorptionFactor;
			
			// subtract remaining damage
			armor -= amount;			
			
			if (armor < 0)
			{
				// compute remaining amount of damage
				amount = -armor;
				armor = 0;
			}
			else
			{
				// all damage absorbed
				amount = 0;
			}
			
			if (armorSound)
				armorSound.SendMessage("OnSignal");
			
			if (OnArmorChanged != null)
				OnArmorChanged(this, armor);
	    }		
		
		// apply remaining damage
		if (amount <= 0)
			return;
		
		health -= amount;
		damageSignals.SendSignals(this);
		
		// reset health regeneration time
		lastDamageTime = Time.time;
		fullyRegenerated = false;
		
		if (OnHealthChanged != null)
			OnHealthChanged(this, health);

        SendMessage("OnHit", SendMessageOptions.DontRequireReceiver);

        // Enabling triggers OnEnable, which starts regeneration only when regenerateHealth is set.
        if(healthRegenerateSpeed>0)
		    enabled = regenerateHealth;
		
		// emit damage
		if (damageEffect)
		{
			// could do this once when emitter is started instead, but may incur additional cost
			damageEffect.transform.rotation = Quaternion.LookRotation(fromDirection, Vector3.up);
			
			if (!damageEffectCentered)
			{
				// place the effect on our bounding box
				Vector3 directionXZ = fromDirection;
				// The vertical part is removed, and the vector is not normalised, so the offset
				// grows with its horizontal length.
				directionXZ.y = 0;

				// place it about the center mass of the character
				damageEffect.transform.position = transform.position+Vector3.up*damageEffectCenterYOffset 
					+ colliderRadiusHeuristic*directionXZ;				
			}			
			
			damageEffect.Emit();
		}
		
		// Health is floored at 0. dead blocks further damage until something clears it.
		if (health <= 0)
		{
			health = 0;
			dead = true;
			dieSignals.SendSignals(this);
			
			enabled = false;
			
			// notify we died (questionable since dieSignals and OnHealthChanged do the same)
			if (OnDied != null)
				OnDied(this);
		}
		
		// scorch mark
		if (scorchMark)
		{
			scorchMark.active = true;
		
			// place it on the nearest bounds of the collider
			Vector3 pos = collider.ClosestPointOnBounds(transform.position - Vector3.up*100);
			
			// Raised 0.1 above that point and given a random yaw of 0..90 degrees.
			scorchMark.transform.position = pos + Vector3.up*0.1f;
			scorchMark.transform.eulerAngles = new Vector3(0, Random.Range(0f, 90f), 0);
		}
	}

	void OnEnable()
    {
        if (regenerateHealth)
            StartCoroutine(RegenerateHealth());
    }
	
	void Update()
	{
		// Turning off the component also ends the RegenerateHealth loop, which runs only while
		// enabled.
		if (fullyRegenerated)
			enabled = false;
	}
	
	/// <summary>
	/// Regenerates the health.
	/// </summary>
	IEnumerator RegenerateHealth()
	{        
        if(healthRegenerateSpeed>0)
		{
            while (enabled)
            {
                // Adds healthRegenerateSpeed about once per second. Health can exceed maxHealth
                // for one frame before it is clamped.
                if (Time.time > lastDamageTime + 3)
                {
                    health += healthRegenerateSpeed;
                    
                    if (OnHealthChanged != null)
                        OnHealthChanged(this, health);
                    
                    yield return null;
                    
                    if (health >= maxHealth)
                    {
                        health = maxHealth;
                        fullyRegenerated = true;
                    }
                }

                yield return new WaitForSeconds(1);
            }
		}
	}
	
	public void HealFull()
	{
		health = maxHealth;
		
		if (OnHealthChanged != null)
			OnHealthChanged(this, health);
	}
	
	public void ArmorFull()
	{
		armor = maxArmor;
		
		if (OnArmorChanged != null)
			OnArmorChanged(this, armor);
	}
	
	/// <summary>
	/// Modify health by hp.
	/// </summary>
	/// <param name="amount">the amount of health to change by or to</param>
	/// <param name="isAdditive">if set to <c>true</c>, health is modified. if set to <c>false</c>, the set value of health is set.</param>	
	public void HealthMod(float amount, bool isAdditive)
	{
		// Only the upper bound is enforced. Health can reach 0 or below here without setting dead.
		if (isAdditive)
			health += amount;
	    else
			health = amount;
		
		// clamp health
		if (health > maxHealth)
			health = maxHealth;

		if (OnHealthChanged != null)
			OnHealthChanged(this, health);
	}

	public void ArmorMod(int amount, bool isAdditive)
	{
		if (isAdditive)
			armor += amount;
	    else
			armor = amount;
		
		// clamp armor
		if (armor > maxArmor)
			armor = maxArmor;
		
		if (OnArmorChanged != null)
			OnArmorChanged(this, armor);
	}

    /// <summary>
    /// Ammo changes raise no event.
    /// </summary>
    public void AmmoMod(int amount, bool isAdditive)
    {
        if (isAdditive)
            ammo += amount;
        else
            ammo = amount;

        // clamp ammo
        if (ammo > maxAmmo)
            ammo = maxAmmo;
    }
	
	public bool IsAlive
	{
		get
		{
			return health > 0;		
		}
	}

	public bool IsServicable
	{
		get
		{
			return armor > 0;
		}
	}

	public bool HasAmmo
	{
		get
		{
			// maxAmmo of 0 counts as always having ammo.
			return maxAmmo==0 || ammo > 0;
		}	
	}

	public bool IsInvincible
	{
		get
		{
			return invincible;
		}
		// Setting the field directly skips the field visual and the event.
		set
		{
			invincible = value;
			if (invincibleField)
				invincibleField.gameObject.SetActiveRecursively(value);

			if (OnInvinsibleChanged != null)
				OnInvinsibleChanged(this, value);
		}
	}
}
