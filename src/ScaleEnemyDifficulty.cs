using UnityEngine;

/// <summary>
/// Scale enemy difficulty level to match the player level. Needs to be run once.
/// </summary>
[RequireComponent(typeof(Enemy))]
public class ScaleEnemyDifficulty : MonoBehaviour
{
	/// <summary>
    /// For example, a curve starting at 0 level and going to 200 at player level 200, would make the enemy match the player level closely, and help prevent the player from making the game too easy. Or if you wanted to make the game easier as it goes, you wouldn't start at 0 and you would have a linear curve.
	/// </summary>
	public AnimationCurve levelCurve;

	/// <summary>
	/// health increases times as much of the health on the base enemy
	/// </summary>
	public AnimationCurve healthCurve;

	/// <summary>
	/// does more or less damage
	/// </summary>
	public AnimationCurve meleeDamageCurve;

	/// <summary>
	/// does more or less damage
	/// </summary>
	public AnimationCurve rangedDamageCurve;

	/// <summary>
	/// does better or worse in a gunfight
	/// </summary>
	public AnimationCurve meleeAccuracyCurve;

	/// <summary>
	/// Initial level of the enemy. Useful as a minimum value for the enemy because the player can still level up without advancing the story and the game will become easy without this option.
	/// </summary>
	public int startLevel = 1;

	/// <summary>
	/// Default curves map level 1 to a bonus of 0 and level 200 to 10x (health) or 2x (damage,
	/// accuracy). levelCurve runs from enemy.level to 200+enemy.level.
	/// </summary>
	void Reset()
	{
		Enemy enemy = GetComponent<Enemy>();

		levelCurve = AnimationCurve.Linear(enemy.level, 0, 200, 200 + enemy.level);
		healthCurve = AnimationCurve.Linear(1, 0, 200, 10);
		meleeDamageCurve = AnimationCurve.Linear(1, 0, 200, 2);
		rangedDamageCurve = AnimationCurve.Linear(1, 0, 200, 2);
		meleeAccuracyCurve = AnimationCurve.Linear(1, 0, 200, 2);
	}

	/// <summary>
	/// A QualifiedByPlayerLevel whose levelIs is GreaterThan raises startLevel to its what, never lowers
	/// it.
	/// </summary>
	void OnEnable()
	{
		QualifiedByPlayerLevel playerLevelQualifier = GetComponent<QualifiedByPlayerLevel>();
		if (playerLevelQualifier != null && startLevel < playerLevelQualifier.what)
		{
			if (playerLevelQualifier.levelIs == QualifiedByPlayerLevel.Operation.GreaterThan)
			{
				startLevel = playerLevelQualifier.what;
			}
		}

		// Without a player, scaling waits for the spawn event. The handler unsubscribes itself, so
		// scaling runs once.
		Player player = FindObjectOfType(typeof(Player)) as Player;
		if (player != null)
		{
			Scale(player);
		}
		else
		{
			// try again later, when player spawns
			Player.OnPlayerSpawned += HandlePlayerOnPlayerSpawned;
		}
	}

	void OnDisable()
	{
		Player.OnPlayerSpawned -= HandlePlayerOnPlayerSpawned;
	}

	void Scale(Player player)
	{
		float playerLevel = player.Level;

		Enemy enemy = GetComponent<Enemy>();
		Stats stats = GetComponent<Stats>();

		if (playerLevel > startLevel)
		{
			// With the default curve and enemy.level 1: player level 50 evaluates to about 49.5,
			// cast to 49, plus 1 gives 50.
			enemy.level = (int) levelCurve.Evaluate(playerLevel) + 1;
		}
		else
		{
			enemy.level = startLevel;
		}

		// Each stat becomes base * (1 + curve): maxHealth 100 with curve 0.5 gives 150. Health is
		// then refilled to the new maximum.
		stats.maxHealth = stats.maxHealth + healthCurve.Evaluate(enemy.level) * stats.maxHealth;
		stats.health = stats.maxHealth; // set health in case its 0
		enemy.MeleeDamage = enemy.MeleeDamage + meleeDamageCurve.Evaluate(enemy.level) * enemy.MeleeDamage;
		// Accuracy is kept within 0..1 after scaling.
		enemy.MeleeAccuracy = Mathf.Clamp01(enemy.MeleeAccuracy + meleeAccuracyCurve.Evaluate(enemy.level)*enemy.MeleeAccuracy);

		// Modify stats for ranged attacks
		if (enemy.attackType == Enemy.AttackType.Mixed || enemy.attackType == Enemy.AttackType.Ranged)
		{
			// AutoFire damage is scaled only for Ranged or Mixed enemies.
			foreach (AutoFire autoFire in enemy.GetComponentsInChildren<AutoFire>())
			{
				autoFire.damagePerSecond = autoFire.damagePerSecond + rangedDamageCurve.Evaluate(enemy.level) * autoFire.damagePerSecond;
			}

			foreach (AutoFireMultiMuzzle autoFire in enemy.GetComponentsInChildren<AutoFireMultiMuzzle>())
			{
				autoFire.damagePerSecond = autoFire.damagePerSecond + rangedDamageCurve.Evaluate(enemy.level) * autoFire.damagePerSecond;
			}
		}

		// don't need component anymore
		Destroy(this);
	}

	void HandlePlayerOnPlayerSpawned (Player player)
	{
		Player.OnPlayerSpawned -= HandlePlayerOnPlayerSpawned;
		
		Scale(player);
	}
}
