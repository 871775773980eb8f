using UnityEngine;

/// <summary>
/// The enemy's state machine. Idle until it detects the player (in sight range, shot, told, or the
/// alarm rising), then it chases the player with its NavMeshAgent and attacks within attack range.
/// It stops when the player dies or when forced to, and reports its own death.
/// </summary>
[RequireComponent(typeof(Stats))]
[RequireComponent(typeof(NavMeshAgent))]
public class Enemy : MonoBehaviour
{
	public enum AttackType
	{
		Melee,
		Ranged,
		Mixed
	}

	enum State
	{
		Idle,
		Chase,
		Attack,
		Dead
	}

	public delegate void EnemyHandler(Enemy enemy);

	/// <summary> Raised when any enemy dies. </summary>
	public static event EnemyHandler OnEnemyKilled;

	/// <summary> Raised when this enemy detects the player. </summary>
	public event EnemyHandler OnPlayerDetected;

	public int level = 1;
	public int baseXP = 10;
	public AttackType attackType = AttackType.Melee;
	public float sightRange = 15f;
	public float attackRange = 3f;
	public float attackInterval = 1f;	// time between attacks (melee weapons are cocked again)
	public float chaseSpeed = 3.5f;

	State state = State.Idle;
	bool forceStopEngage;
	float nextAttackTime;
	AlarmController.AlertLevel alertLevel;

	Transform tr;
	Transform player;
	Stats playerStats;
	Stats stats;
	NavMeshAgent navMeshAgent;
	MeleeWeapon[] meleeWeapons;
	AutoFire[] autoFires;
	AutoFireMultiMuzzle[] multiMuzzles;
	AlarmController[] alarms;

	void Awake()
	{
		tr = transform;
		stats = GetComponent<Stats>();
		navMeshAgent = GetComponent<NavMeshAgent>();
		autoFires = GetComponentsInChildren<AutoFire>();
		multiMuzzles = GetComponentsInChildren<AutoFireMultiMuzzle>();
		stats.OnDied += HandleStatsOnDied;
	}

	void Start()
	{
		alarms = FindObjectsOfType(typeof(AlarmController)) as AlarmController[];
		foreach (AlarmController alarm in alarms)
			alarm.HandleNotifyEnemies += HandleAlarmOnNotifyEnemies;
	}

	void OnDestroy()
	{
		if (alarms != null)
		{
			foreach (AlarmController alarm in alarms)
			{
				if (alarm)
					alarm.HandleNotifyEnemies -= HandleAlarmOnNotifyEnemies;
			}
		}
	}

	/// <summary> Experience the player gains for this enemy. </summary>
	public int XP
	{
		get { return level * baseXP; }
	}

	/// <summary> Setting it stops the enemy engaging; while set, it detects nothing. </summary>
	public bool ForceStopEngage
	{
		get { return forceStopEngage; }
		set
		{
			forceStopEngage = value;
			if (value)
				Disengage();
		}
	}

	/// <summary> Damage of its melee weapons (read from the first, written to all). </summary>
	public float MeleeDamage
	{
		get { return MeleeWeapons.Length > 0 ? MeleeWeapons[0].damage : 0; }
		set
		{
			foreach (MeleeWeapon weapon in MeleeWeapons)
				weapon.damage = value;
		}
	}

	/// <summary> Accuracy of its melee weapons (read from the first, written to all). </summary>
	public float MeleeAccuracy
	{
		get { return MeleeWeapons.Length > 0 ? MeleeWeapons[0].accuracy : 0; }
		set
		{
			foreach (MeleeWeapon weapon in MeleeWeapons)
				weapon.accuracy = value;
		}
	}

	MeleeWeapon[] MeleeWeapons
	{
		get
		{
			if (meleeWeapons == null)
				meleeWeapons = GetComponentsInChildren<MeleeWeapon>();
			return meleeWeapons;
		}
	}

	/// <summary>
	/// The player is detected: an idle enemy starts chasing. Ignored while forced to stop.
	/// </summary>
	public void PlayerDetected()
	{
		if (state != State.Idle || forceStopEngage || !FindPlayer() || !playerStats.IsAlive)
			return;

		StopPatrol();
		if (OnPlayerDetected != null)
			OnPlayerDetected(this);
		Chase();
	}

	void Update()
	{
		if (!FindPlayer())
			return;

		switch (state)
		{
			case State.Idle:
				if (!forceStopEngage && playerStats.IsAlive && PlayerInRange(sightRange))
					PlayerDetected();
				break;

			case State.Chase:
				if (!playerStats.IsAlive)
					Disengage();
				else if (PlayerInRange(attackRange))
					StartAttack();
				else
					navMeshAgent.SetDestination(player.position);
				break;

			case State.Attack:
				if (!playerStats.IsAlive)
					Disengage();
				else if (!PlayerInRange(attackRange))
				{
					StopAttack();
					Chase();
				}
				else
					Attack();
				break;
		}
	}

	bool FindPlayer()
	{
		if (!player)
		{
			Player p = Player.Instance;
			if (p == null)
				return false;
			player = p.transform;
			playerStats = p.Stats;
		}
		return true;
	}

	bool PlayerInRange(float range)
	{
		return (player.position - tr.position).sqrMagnitude <= range * range;
	}

	void StopPatrol()
	{
		// Disabling the follower stops its agent and its waypoints.
		WaypointFollower follower = GetComponent<WaypointFollower>();
		if (follower)
			follower.enabled = false;
	}

	void Chase()
	{
		state = State.Chase;
		navMeshAgent.speed = chaseSpeed;
		navMeshAgent.SetDestination(player.position);
		navMeshAgent.Resume();
		SendMessage("OnChaseObject", player, SendMessageOptions.DontRequireReceiver);
	}

	void StartAttack()
	{
		state = State.Attack;
		navMeshAgent.SetDestination(tr.position);
		if (attackType != AttackType.Melee)
		{
			foreach (AutoFire autoFire in autoFires)
				autoFire.OnStartFire();
			foreach (AutoFireMultiMuzzle multiMuzzle in multiMuzzles)
				multiMuzzle.OnStartFire();
		}
		nextAttackTime = Time.time;
		Attack();
	}

	void Attack()
	{
		// Face the player, so the weapons aim at it.
		Vector3 toPlayer = player.position - tr.position;
		toPlayer.y = 0;
		if (toPlayer != Vector3.zero)
			tr.rotation = Quaternion.LookRotation(toPlayer);

		if (Time.time >= nextAttackTime)
		{
			nextAttackTime = Time.time + attackInterval;
			SendMessage("OnAttack", attackType, SendMessageOptions.DontRequireReceiver);
			if (attackType != AttackType.Ranged)
			{
				foreach (MeleeWeapon weapon in MeleeWeapons)
					weapon.Cock(true);
			}
		}
	}

	void StopAttack()
	{
		foreach (MeleeWeapon weapon in MeleeWeapons)
			weapon.Cock(false);
		foreach (AutoFire autoFire in autoFires)
			autoFire.OnStopFire();
		foreach (AutoFireMultiMuzzle multiMuzzle in multiMuzzles)
			multiMuzzle.OnStopFire();
		SendMessage("OnReturnFromKite", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary> Stops chasing and attacking; the enemy stands idle. </summary>
	void Disengage()
	{
		if (state == State.Attack)
			StopAttack();
		if (state == State.Chase || state == State.Attack)
		{
			state = State.Idle;
			navMeshAgent.SetDestination(tr.position);
			SendMessage("OnStopWalking", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary> Sent by Stats when the enemy is hit. </summary>
	void OnHit()
	{
		SendMessage("ShotByPlayer", SendMessageOptions.DontRequireReceiver);
		PlayerDetected();
	}

	void HandleAlarmOnNotifyEnemies(AlarmController.AlertLevel newAlertLevel)
	{
		// Only a rising alarm alerts the enemy.
		if (newAlertLevel > alertLevel)
			PlayerDetected();
		alertLevel = newAlertLevel;
	}

	void HandleStatsOnDied(Stats deadStats)
	{
		if (state == State.Attack)
			StopAttack();
		state = State.Dead;
		StopPatrol();
		navMeshAgent.Stop();
		enabled = false;

		if (OnEnemyKilled != null)
			OnEnemyKilled(this);

		MissionController missionController = MissionController.Instance;
		if (missionController != null && stats.reportToMissionController)
		{
			missionController.Kills++;
			missionController.Points += XP;
		}
	}
}
