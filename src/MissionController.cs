using UnityEngine;

/// <summary>
/// Per-mission scorer for the current scene. Kills, pickups, heads and points start at zero each
/// time the scene loads.
/// </summary>
public class MissionController : MonoBehaviour 
{
	private const float vitalityBonusMultiplier = 10f;
	private const float difficultyBonusMultiplier = .1f;
	public string currentMisson;

    [HideInInspector]
	public HUDController hudController;
	 
	private static MissionController instance;
	private int points, kills, pickups, heads;
	private int totalEnemies, totalPickups;
	
	private float 
		Vs,	// initial health + armor
		Vsa;// vitality threshold, starts at Vs and drops by each kit used
	
	private float
		Vt; // total health points from vitality kits
	
	private int Hs; // no of heads Duke already has before missions (From HQ1)
	
	/// <summary>The instance.</summary>
	/// <value>Returns instance of MissionController, creating one if not present</value>
	public static MissionController Instance {
		get
		{
			if(!instance)
			{
				// This only searches the scene and never creates one. It returns null when no
				// MissionController is present.
				instance = FindObjectOfType(typeof(MissionController)) as MissionController;
			}
			return instance;
		}
	}
	
	private Player player;
	private Stats playerStats;	
	
	private void Start() {
		player = Player.Instance;
		
		playerStats = player.GetComponent<Stats>();
		
		// Baseline for TotalDamageTaken, taken once at Start, with armor scaled as TotalDamageTaken
		// scales it. With health 100, armor 50 and factor 0.5, Vs and Vsa both start at 200.
		Vs = playerStats.health + 1 / playerStats.armorAbsorptionFactor * playerStats.armor;
		Vsa = Vs;
		
		// Heads subtracts this, so heads held before the mission don't count toward its score.
		Hs = player.Heads;
		
		// These are static events. OnDestroy must unsubscribe, or they keep calling this
		// controller after it is destroyed.
		PlayerVitalityKitHandler.OnHealthKitUsed += HandlePlayerVitalityKitHandlerOnHealthKitUsed;
		PlayerVitalityKitHandler.OnArmorKitUsed += HandlePlayerVitalityKitHandlerOnArmorKitUsed;
		
		if(hudController == null)
			hudController = FindObjectOfType(typeof(HUDController))as HUDController;
		
        // show the mission brief at start
		if(enabled)
			hudController.ShowMissionBrief();
	}
	
    /// <summary>Cleanup</summary>
	private void OnDestroy() {
		PlayerVitalityKitHandler.OnHealthKitUsed -= HandlePlayerVitalityKitHandlerOnHealthKitUsed;
		PlayerVitalityKitHandler.OnArmorKitUsed -= HandlePlayerVitalityKitHandlerOnArmorKitUsed;
	}

    /// <summary>Triggers the fail mission hud</summary>
    public void FailMission()
    {
        hudController.ShowMissionFail();
    }

    /// <summary>Triggers the complete mission hud</summary>
    /// <param name="nextMission">Next mission.</param>
    /// <param name="loadMissionFromAssetBundle">If set to <c>true</c> load mission from asset bundle.</param>
	public void CompletedMission(string nextMission, bool loadMissionFromAssetBundle)
	{
		hudController.ShowMissionCompleted(currentMisson, nextMission, loadMissionFromAssetBundle);
	}	

    /// <summary>Track total player health and armor</summary>
    /// <param name="delta">Delta.</param>
    private void HandlePlayerVitalityKitHandlerOnArmorKitUsed(float delta)
    {
        // Armor counts as the health it shields. With factor 0.5, a 40-point kit lowers Vsa by 80
        // and raises Vt by 80.
        delta /= playerStats.armorAbsorptionFactor;       // player armor absorption factor

        Vsa -= delta;      // decrease Vsa by delta
        Vt += delta;       // increase Vt by delta
    }

    /// <summary>Track total player health and armor</summary>
    /// <param name="delta">Delta.</param>
    private void HandlePlayerVitalityKitHandlerOnHealthKitUsed(float delta)
    {
        Vsa -= delta;      // decrease Vsa by delta
        Vt += delta;       // increase Vt by delta
    }
	
    //-------------------------------------------------
    //-------------------------------------------------
    //------------------ PROPERTIES -------------------
    //-------------------------------------------------
    //-------------------------------------------------

    /// <summary>Points</summary>
    /// <value>Gets or sets points.</value>
	public int Points 
	{
		get { return points; }
		set 
		{
			// Writes are dropped while the player is invincible, so no points are scored during
			// invincibility.
			if(!playerStats.IsInvincible)
				points = value;
		}
	}
	
    /// <summary>Total kills</summary>
    /// <value>Gets or sets kills.</value>
    public int Kills 
	{
		get { return kills; }
		set { kills = value; }
	}
	
    /// <summary>Heads</summary>
    /// <value>Gets or sets heads.</value>
    public int Heads 
	{
		get { return heads; }
		// Stores the value minus Hs. With Hs = 3, setting 5 reads back 2.
		set { heads = value - Hs; }
	}
	
    /// <summary>Pickups count</summary>
    /// <value>Gets or sets pickups.</value>
    public int Pickups 
	{
		get { return pickups; }
		set { pickups = value; }
	}

    // used in level triggers
	public int TotalEnemies 
	{
		get { return totalEnemies; }
		set { totalEnemies = value; }
	}
	
	public int TotalPickups 
	{
		get { return totalPickups; }
		set { totalPickups = value; }
	}
	
    /// <summary>Final stats</summary>
    /// <value>Temporary</value>
	public float TotalDamageTaken
	{
		// damage taken = initial total - hp left
        get {
                // Armor left is scaled by 1 / armorAbsorptionFactor. With Vs 200, Vt 80, health
                // 60, armor 40 and factor 0.5, damage is 200 + 80 - (60 + 80) = 140.
                return ( Vs + 
	                     Vt - 
                        ( playerStats.health + 
                         1 / ( playerStats.armorAbsorptionFactor ) * 
                         playerStats.armor ) 
                    ); 
             }
	}
	
	public int PointsVitalityBonus
	{
        // Points: 10 x ( Threshold - Total Damage Taken)
        // no threshold - points = 0
		get { return (int) Mathf.Max( 0, ( Vsa - TotalDamageTaken ) * vitalityBonusMultiplier ); }
	}
	
    /// <summary>Difficulty bonus</summary>
    /// <value>The points difficulty bonus.</value>
	public int PointsDifficultyBonus
	{
        // Difficulty bonus points equal to difficulty level x points x 10 percent
		get { return (int)((int)player.GameDifficulty * Points * difficultyBonusMultiplier); }
	}
}
