/*
 * Plays enemy, turret, alarm, encounter and patrol scenarios in a scene built by Scene: managers,
 * a main camera, a HUD whose splat label shows spoken lines, and a player at a chosen distance.
 * Robot assembles a warrior with a melee arm, an optional gun and optional animation parts. Shoot
 * deals damage through Stats, Enter fakes the player touching a trigger, and Count finds spawned
 * copies by name. Tests then step time and read health, XP, kills, alarm levels and logs.
 */
using System;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
	/// <summary>
	/// The child sits half a unit above its parent, is active from creation, and carries the given
	/// components.
	/// </summary>
	static GameObject Child(GameObject parent, string name, params Type[] types)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.up * 0.5f;
		foreach (Type type in types)
			go.AddComponent(type);
		return go;
	}

	/// <summary>
	/// Copies of it are found by Count under name(Clone), Unity's name for instantiated copies.
	/// </summary>
	static GameObject Prefab(string name, params Type[] types)
	{
		GameObject go = Engine.AsPrefab(new GameObject(name));
		foreach (Type type in types)
			go.AddComponent(type);
		return go;
	}

	static T Make<T>(float x, float z, params Type[] types) where T : Component
	{
		GameObject go = Inactive(typeof(T).Name, types);
		go.transform.position = new Vector3(x, 0, z);
		return go.AddComponent<T>();
	}

	static void On(params Component[] components)
	{
		foreach (Component c in components)
			c.gameObject.active = true;
	}

	/// <summary>
	/// Damage comes as a ballistic hit from forward. The tests use the 1000 default as a killing
	/// shot.
	/// </summary>
	static void Shoot(Component c, float damage = 1000)
	{
		c.GetComponent<Stats>().OnDamage(damage, Vector3.forward, WeaponType.Ballistic);
	}

	static int Count(string name)
	{
		return Array.FindAll((GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject)), go => go.name == name + "(Clone)").Length;
	}

	/// <summary>
	/// Set by Scene and read by Enter, so Scene must run before any Enter in a test.
	/// </summary>
	static Player player;

	static void Enter(Component trigger)
	{
		trigger.SendMessage("OnTriggerEnter", player.collider);
	}

	static void Scene(float z)
	{
		Managers();
		CameraShake camera = Make<CameraShake>(0, 0, typeof(Camera));
		camera.tag = "MainCamera";
		HUDController hud = Make<HUDController>(0, 0);
		hud.splatLabel = hud.missionBriefLabel = Child(hud.gameObject, "splat", typeof(UILabel)).GetComponent<UILabel>();
		player = Make<Player>(0, z, typeof(Armory), typeof(CapsuleCollider), typeof(ParticleEffectsController));
		player.tag = "Player";
		player.effectsController = player.GetComponent<ParticleEffectsController>();
		On(camera, hud, player);
	}

	/// <summary>
	/// Gives the spoken line with its quotes trimmed, or empty while the label is hidden, so each
	/// line is logged once as it appears.
	/// </summary>
	static string Splat()
	{
		UILabel label = HUDController.Instance.splatLabel;
		return label.gameObject.active ? label.text.Trim('"') : "";
	}

	/// <summary>
	/// An infinite-ammo raycasting gun with a flash child and a bullet prefab, placed half a unit
	/// up on go.
	/// </summary>
	static void Gun(GameObject go)
	{
		AutoFire gun = Child(go, "gun", typeof(PerFrameRaycast), typeof(AutoFireSingleBullet)).GetComponent<AutoFire>();
		gun.infiniteAmmo = true;
		gun.muzzleFlashFront = Child(gun.gameObject, "flash");
		gun.bulletPrefab = Prefab("bullet", typeof(SimpleBullet));
	}

	// A robot warrior as its prefab holds it.
	static Enemy Robot(float x, Enemy.AttackType type = Enemy.AttackType.Melee, bool animated = true)
	{
		Enemy enemy = Make<Enemy>(x, 0, typeof(CapsuleCollider));
		GameObject go = enemy.gameObject;
		enemy.attackType = type;
		// When it dies, the robot gets OnKilled sent to itself.
		go.GetComponent<Stats>().dieSignals.receivers = new[] { new ReceiverItem { receiver = go, action = "OnKilled" } };
		MeleeWeapon arm = Child(go, "arm", typeof(SphereCollider), typeof(MeleeWeapon)).GetComponent<MeleeWeapon>();
		arm.damage = 10;
		arm.damageDirectionReference = go.transform;
		// The arm's collider starts off; the arm can hurt only while an attack has it on.
		arm.collider.enabled = false;
		if (type != Enemy.AttackType.Melee)
			Gun(go);
		if (animated)
		{
			RobotWarriorAnimationController robot = go.AddComponent<RobotWarriorAnimationController>();
			robot.animation = go.AddComponent<Animation>();
			robot.bodyBone = Child(go, "body").transform;
			robot.rightStepAudio = robot.leftStepAudio = robot.rotateAudio = go.AddComponent<AudioSource>();
			robot.rotateAudio.clip = new AudioClip { length = 1 };
			robot.destructionPrefab = Prefab("explosion");
			// Two explosions follow, 0.2 and 0.5 seconds after destruction. That is why
			// Count("explosion") is 1 at 0.3 seconds and 2 at 0.8.
			robot.destructionOrigins = new[] { go.transform, go.transform };
			robot.destructionDelays = new[] { 0.2f, 0.5f };
		}
		return enemy;
	}

	[Fact]
	public void EnemyDetectsChasesAttacksThenBlowsUpAndDropsAHead()
	{
		// At 30 units away the player goes unnoticed for a second; at 10 it is detected exactly
		// once.
		Scene(30);
		MissionController mc = Make<MissionController>(0, 0);
		On(mc);
		Enemy enemy = Robot(0, Enemy.AttackType.Mixed);
		enemy.level = 2;
		enemy.chaseSpeed = 3;
		HeadSpawner spawner = enemy.gameObject.AddComponent<HeadSpawner>();
		spawner.whereToSpawn = enemy.transform;
		spawner.headPrefab = Prefab("head", typeof(Rigidbody), typeof(SphereCollider), typeof(Head));
		int detected = 0;
		enemy.OnPlayerDetected += e => detected++;
		On(enemy);
		Engine.Run(1);
		Assert.Equal(0, detected);
		player.transform.position = new Vector3(0, 0, 10);
		Engine.Run(1);
		Assert.Equal(1, detected);
		// At chaseSpeed 3, the enemy has closed to just under 3 units along z.
		Assert.InRange(enemy.transform.position.z, 2.8f, 3f);
		Assert.True(enemy.animation["walk"].weight == 1 && enemy.audio.isPlaying);
		Engine.Run(2);
		MeleeWeapon arm = enemy.GetComponentInChildren<MeleeWeapon>();
		AutoFire gun = enemy.GetComponentInChildren<AutoFire>();
		Assert.True(arm.collider.enabled && gun.firing && enemy.animation["shoot"].enabled);
		float health = player.Stats.health;
		// The arm's touch costs exactly its damage of 10.
		Enter(arm);
		Assert.Equal(health - 10, player.Stats.health);
		// The player is killed and moved off. Within a second the arm, the gun and the shoot
		// animation all stop.
		Shoot(player);
		player.transform.position = new Vector3(0, 0, 12);
		Vector3 at = enemy.transform.position;
		Engine.Run(1);
		Assert.False(arm.collider.enabled || gun.firing || enemy.animation["shoot"].enabled);

		// Once killed, the enemy stays where it was while its timed explosions spawn.
		Shoot(enemy);
		Engine.Run(0.3f);
		Assert.True(enemy.animation["destroyed"].enabled && Count("explosion") == 1);
		Engine.Run(0.5f);
		Assert.True(Count("explosion") == 2 && enemy.transform.position == at);
		// With level 2, the kill gives 15 XP, and the mission counts one enemy, one kill and 20
		// points.
		Assert.Equal(new[] { 15, 1, 1, 20 }, new[] { player.XP, mc.TotalEnemies, mc.Kills, mc.Points });

		// Collecting a head adds 15 XP and one head. A second, uncollected head stays for about
		// five seconds and is then deactivated.
		enemy.SendMessage("SpawnHead");
		Head head = (Head)UnityEngine.Object.FindObjectOfType(typeof(Head));
		head.SendMessage("OnCollisionEnter", new Collision { collider = player.collider });
		Assert.Equal(new[] { 30, 1 }, new[] { player.XP, player.Heads });
		enemy.SendMessage("SpawnHead");
		Engine.Run(4.9f);
		Assert.True(head.gameObject.active);
		Engine.Run(0.2f);
		Assert.False(head.gameObject.active);
	}

	[Fact]
	public void EnemiesAreAlertedByEncounterShotOrAlarm()
	{
		// The player is 50 away, so distance alone detects nothing.
		Scene(50);
		AlarmController alarm = Make<AlarmController>(0, 0);
		alarm.alarmDecayTime = 3;
		AlarmTrigger low = Make<AlarmTrigger>(0, 0), high = Make<AlarmTrigger>(0, 0);
		low.transform.parent = high.transform.parent = alarm.transform;
		low.securityLevel = AlarmController.AlertLevel.Medium;
		high.securityLevel = AlarmController.AlertLevel.High;
		high.onlyTriggerOnce = true;
		Encounter encounter = Make<Encounter>(0, 0);
		// a, b and c stand at x 0, 3 and 6, and only c belongs to the encounter. detected
		// therefore records who noticed the player, in order.
		Enemy a = Robot(0), b = Robot(3), c = Robot(6);
		c.transform.parent = encounter.transform;
		string detected = "", levels = "";
		foreach (Enemy e in new[] { a, b, c })
			e.OnPlayerDetected += x => detected += x.transform.position.x;
		// Each notified alert level is appended as its number.
		alarm.HandleNotifyEnemies += level => levels += (int)level;
		On(alarm, low, high, c, a, b, encounter);
		Engine.Run(1);
		Enter(encounter);
		Assert.True(encounter.Started);
		Shoot(b, 10);
		a.ForceStopEngage = true;
		Enter(low);
		a.ForceStopEngage = false;
		// "630": c is alerted by the encounter and b by being shot. a is alerted only by a later
		// alarm, because ForceStopEngage held it back during the first. Repeated triggers add
		// nothing.
		for (int i = 0; i < 2; i++)
			foreach (AlarmTrigger t in new[] { low, high, low })
				Enter(t);
		Assert.Equal("630", detected);

		Engine.Run(20);
		Assert.True(levels == "123210" && !alarm.enabled);
		// Only one more level follows. high has onlyTriggerOnce set, and CancelAlarm ends the
		// alarm without further step-down notifications.
		Enter(high);
		Enter(low);
		alarm.CancelAlarm();
		Engine.Run(20);
		Assert.Equal("1232101", levels);
	}

	static Enemy Scaled(int startLevel, int greaterThan = 0)
	{
		Enemy enemy = Robot(0, Enemy.AttackType.Ranged, false);
		QualifiedByPlayerLevel qualifier = enemy.gameObject.AddComponent<QualifiedByPlayerLevel>();
		qualifier.levelIs = QualifiedByPlayerLevel.Operation.GreaterThan;
		qualifier.what = greaterThan;
		ScaleEnemyDifficulty scale = enemy.gameObject.AddComponent<ScaleEnemyDifficulty>();
		// levelCurve is linear from (1, 0) to (200, 201), and the other four curves are linear
		// from (1, 0) to (200, 2).
		scale.levelCurve = AnimationCurve.Linear(1, 0, 200, 201);
		scale.healthCurve = scale.meleeDamageCurve = scale.rangedDamageCurve = scale.meleeAccuracyCurve = AnimationCurve.Linear(1, 0, 200, 2);
		scale.startLevel = startLevel;
		On(enemy);
		Engine.Frame();
		return enemy;
	}

	[Fact]
	public void ScalingFollowsThePlayersLevelAboveTheStartLevel()
	{
		// The player's level is stored under "level". Until the player spawns, the enemy keeps
		// level 1.
		PlayerPrefs.SetInt("level", 101);
		Enemy enemy = Scaled(1);
		Assert.Equal(1, enemy.level);
		// Turned off and on before the player spawns, it still scales once.
		enemy.gameObject.active = false;
		enemy.gameObject.active = true;
		Scene(50);
		Engine.Frame();
		Assert.Equal(102, enemy.level);
		Assert.Equal(201.5, enemy.GetComponent<Stats>().health, 1);
		Assert.Equal(20.15, enemy.MeleeDamage, 2);
		Assert.Equal(40.3, enemy.GetComponentInChildren<AutoFire>().damagePerSecond, 1);
		// The scaler removes itself once it has applied.
		Assert.True(enemy.MeleeAccuracy == 1 && enemy.GetComponent<ScaleEnemyDifficulty>() == null);
		// A start level above the scaled result is kept. With the qualifier set to greater than
		// 120, the level comes out at 120.
		Assert.Equal(150, Scaled(150).level);
		Assert.Equal(120, Scaled(1, 120).level);
	}

	[Fact]
	public void TurretsFireBurstsWhileOnAndLeaveWreckage()
	{
		Stats ammo = Make<Stats>(0, 0), stand = Make<Stats>(0, 0, typeof(BoxCollider));
		Turret turret = Child(ammo.gameObject, "turret", typeof(SphereCollider), typeof(AudioSource), typeof(Turret)).GetComponent<Turret>();
		GameObject sentry = Child(stand.gameObject, "sentry", typeof(SphereCollider), typeof(AudioSource), typeof(SentryGun));
		Scene(100);
		player.transform.position = new Vector3(0, 0.5f, 7);
		ammo.ammo = 10;
		// The turret starts Off, so entering its range does nothing until OnCircuitTurnedOn.
		turret.status = Turret.Status.Off;
		((SphereCollider)turret.collider).radius = 15;
		AutoFireMultiMuzzle muzzle = Child(turret.gameObject, "gun", typeof(AutoFireMultiMuzzle)).GetComponent<AutoFireMultiMuzzle>();
		muzzle.spawnPoints = new[] { turret.transform };
		muzzle.bulletPrefab = Prefab("bullet", typeof(SimpleBullet));
		Child(sentry, "muzzleFlash");
		Child(sentry, "bulletSpawn");
		Gun(sentry);
		TurretDestruction wreck = stand.gameObject.AddComponent<TurretDestruction>();
		wreck.destructionPrefabs = wreck.scorchMarkPrefabs = new[] { Prefab("wreck") };
		On(ammo, stand);
		Enter(turret);
		Engine.Run(1);
		turret.SendMessage("OnCircuitTurnedOn");
		Engine.Run(1.2f);
		// Within 1.2 seconds a burst uses 9 of the 10 ammo; 2.2 seconds later the count is above
		// 90.
		Assert.Equal(1, ammo.ammo);
		Engine.Run(2.2f);
		Assert.True(ammo.ammo > 90);
		// After the player leaves the range and the guns settle, a further second costs no health.
		turret.SendMessage("OnTriggerExit", player.collider);
		Engine.Run(2.5f);
		float health = player.Stats.health;
		Engine.Run(1);
		Assert.Equal(health, player.Stats.health);

		stand.BroadcastMessage("OnKilled");
		// Killing the stand deactivates the sentry and gives 7 XP. Both prefab lists hold the one
		// wreck prefab, so two copies spawn.
		Assert.True(!sentry.active && player.XP == 7 && Count("wreck") == 2);
	}

	// A turret at the origin and a sentry gun 3 to its right, with the player 10 ahead.
	static Turret Guns(float sentryFireRate, out AutoFireMultiMuzzle muzzle, out GameObject sentry, out GameObject flash)
	{
		Stats ammo = Make<Stats>(0, 0), stand = Make<Stats>(3, 0);
		Turret turret = Child(ammo.gameObject, "turret", typeof(SphereCollider), typeof(AudioSource), typeof(Turret)).GetComponent<Turret>();
		muzzle = Child(turret.gameObject, "gun", typeof(AutoFireMultiMuzzle)).GetComponent<AutoFireMultiMuzzle>();
		muzzle.spawnPoints = new[] { turret.transform };
		muzzle.bulletPrefab = Prefab("bullet", typeof(SimpleBullet));
		sentry = Child(stand.gameObject, "sentry", typeof(SphereCollider), typeof(AudioSource), typeof(SentryGun));
		sentry.GetComponent<SentryGun>().fireRate = sentryFireRate;
		flash = Child(sentry, "muzzleFlash");
		Child(sentry, "bulletSpawn");
		Gun(sentry);
		// The scene is built after the guns, so the player is 10 ahead; a radius of 15 puts the
		// player inside the turret's trigger.
		Scene(10);
		((SphereCollider)turret.collider).radius = 15;
		On(ammo, stand);
		return turret;
	}

	[Fact]
	public void GunsStopFiringWithTheirEffectsOffWhenThePlayerDiesMidBurst()
	{
		Turret turret = Guns(0.4f, out AutoFireMultiMuzzle muzzle, out GameObject sentry, out GameObject flash);
		Enter(turret);
		// Each frame the sentry gets a stay message, for up to 100 frames, until the turret fires
		// and the sentry's flash is on.
		for (int i = 0; i < 100 && !(muzzle.firing && flash.active); i++)
		{
			sentry.SendMessage("OnTriggerStay", player.collider);
			Engine.Frame();
		}
		Assert.True(muzzle.firing && flash.active);

		// Killing the player mid-burst stops both guns within a second and leaves the flash off.
		Shoot(player);
		Engine.Run(1);
		Assert.False(muzzle.firing || flash.active || sentry.GetComponentInChildren<AutoFire>().firing);
	}

	[Fact]
	public void GunsTurnAtTheirSpeedAndFireOnlyWithinTheirView()
	{
		Turret turret = Guns(0.25f, out AutoFireMultiMuzzle muzzle, out GameObject sentry, out GameObject flash);
		Engine.Run(1.5f);
		// The player stands well off both guns' forward view.
		player.transform.position = new Vector3(8, 0, 2);
		Enter(turret);
		sentry.SendMessage("OnTriggerStay", player.collider);
		Engine.Frame();
		foreach (Component gun in new Component[] { turret, sentry.transform })
			Assert.True(Vector3.Dot(gun.transform.forward, (player.transform.position - gun.transform.position).normalized) < 0.7f);
		Assert.False(muzzle.firing || flash.active);

		// Something else leaving the turret's range leaves it tracking the player.
		turret.SendMessage("OnTriggerExit", Make<BoxCollider>(0, 0));
		bool turretFired = false, sentryFired = false;
		// Over 100 frames each gun turns toward the player until it fires at least once.
		for (int i = 0; i < 100; i++, Engine.Frame())
		{
			turretFired |= muzzle.firing;
			sentryFired |= flash.active;
		}
		Assert.True(turretFired && sentryFired);
	}

	[Fact]
	public void HQEncountersRunInTurn()
	{
		Scene(30);
		// Robots stand at x -4 to 27 with the boss at -5. All start active and invincible, and are
		// shot only once an encounter makes them hurtable.
		Enemy[] all = new Enemy[32];
		for (int i = 0; i < 32; i++)
			all[i] = Robot(i - 4);
		Enemy boss = Robot(-5);
		DoorController door = Make<DoorController>(0, 0);
		door.blocker = Child(door.gameObject, "blocker", typeof(BoxCollider)).collider;
		Light lamp = Child(door.gameObject, "lamp", typeof(Light), typeof(Renderer), typeof(IndicatorLight)).light;
		lamp.GetComponent<IndicatorLight>().colors = new[] { Color.green, Color.red };
		HQEncounter1 e1 = Make<HQEncounter1>(0, 0);
		HQEncounter2 e2 = Make<HQEncounter2>(0, 0);
		HQEncounter3 e3 = Make<HQEncounter3>(0, 0);
		HQEncounter4 e4 = Make<HQEncounter4>(0, 0);
		HQEncounter5 e5 = Make<HQEncounter5>(0, 0);
		Collider grate = e1.blocker = e2.blocker = Make<BoxCollider>(0, 0), exit = Make<BoxCollider>(0, 0);
		// Only the first encounter starts enabled; the rest wait behind the nextEncounter links.
		grate.enabled = e2.enabled = e3.enabled = e4.enabled = e5.enabled = false;
		e1.boss = boss.gameObject;
		e1.exitDoor = e2.exitDoor = door;
		e1.bossEscapeDestination = Make<BoxCollider>(-10, 0).transform;
		e1.nextEncounter = e2;
		e2.nextEncounter = e3;
		e3.nextEncounter = e4;
		e4.nextEncounter = e5;
		e2.enemies = new[] { all[28].gameObject, all[29].gameObject };
		// 28 enemies share 16 destinations by index mod 16. The log shows them coming in waves of
		// four and then a final twelve.
		e2.destinations = new[] { Make<BoxCollider>(-5, 10).transform, Make<BoxCollider>(5, 10).transform };
		e3.boss = e5.boss = all[31].gameObject;
		e3.enemies = new[] { all[30].gameObject };
		e4.enemies = new GameObject[28];
		e4.destinations = new Transform[16];
		for (int i = 0; i < 28; i++)
		{
			e4.enemies[i] = all[i].gameObject;
			e4.destinations[i % 16] = Make<BoxCollider>(i % 16 - 4, 3).transform;
		}
		e5.collidersToDisableAtEnd = new[] { exit };
		e5.doorsToLetPlayerUseAtEnd = new[] { exit.gameObject };
		foreach (Enemy e in all)
			e.GetComponent<Stats>().invincible = e.gameObject.active = true;
		On(boss, door, e1, e2, e3, e4, e5);
		// Entering the door starts the first encounter, and the boss takes 80 damage.
		Enter(door);
		Engine.Frame();
		Shoot(boss, 80);
		// Each enemy is shot as soon as it can be hurt.
		string log = "", said = "", doorLog = "", doorWas = "";
		// Runs until the fifth encounter disables the exit collider, with 99 seconds as a cap.
		while (exit.enabled && Time.time < 99)
		{
			Engine.Frame();
			if (Splat() != said && Splat() != "")
				log += Splat() + " ";
			said = Splat();
			// The door state is four letters: locked or unlocked, blocker closed or open, lamp red
			// or green, and grate on or off. Only changes are logged.
			string doorIs = (door.IsLocked ? "L" : "U") + (door.blocker.enabled ? "C" : "O") + (lamp.color == Color.red ? "r" : "g") + (grate.enabled ? "G " : "- ");
			if (doorIs != doorWas)
				doorLog += doorIs;
			doorWas = doorIs;
			for (int i = 0; i < 32; i++)
				if (all[i].gameObject.active && !all[i].GetComponent<Stats>().invincible && all[i].GetComponent<Stats>().IsAlive)
				{
					Shoot(all[i]);
					log += i + " ";
				}
		}
		// The door locks, opens with the grate up, locks again, and finally opens with the grate
		// down.
		Assert.Equal("LCr- UOgG LCr- UOg- ", doorLog);
		Assert.Equal("YOU WILL PERISH! I WILL NOT BE TERMINATED! SICK HIM BOYS! KILL THE INTRUDER! 28 29 FIND THE GUARDS 30 "
			+ "FIRST SUPPORT WAVE 0 1 2 3 NEXT WAVE 4 5 6 7 NEXT WAVE 8 9 10 11 NEXT WAVE 12 13 14 15 "
			+ "FINAL WAVE 16 17 18 19 20 21 22 23 24 25 26 27 YOU ARE STRONG BUT YOU WILL BE TERMINATED! 31 WE WILL NOT BE STOPPED! ", log);
		// At the end the boss is gone and the exit is on layer 8.
		Assert.True(!boss.gameObject.active && exit.gameObject.layer == 8);
	}

	[Fact]
	public void FollowerWalksPausesAndStopsAsItsWaypointsSay()
	{
		Scene(50);
		On(Make<WaypointManager>(0, 0));
		WaypointGroup group = Make<WaypointGroup>(0, 0);
		group.name = "patrol";
		foreach (float x in new[] { 0, 5, 10 })
			group.waypoints.Add(Make<Waypoint>(x, 5));
		// The middle waypoint pauses for exactly 2 seconds, and the last one stops the follower.
		group.waypoints[1].pauseAndWaitForMin = group.waypoints[1].pauseAndWaitForMax = 2;
		group.waypoints[2].stopHere = true;
		On(group.waypoints.ToArray());
		On(group);
		// Two robots share the patrol.
		Enemy[] enemies = { Robot(0), Robot(0) };
		foreach (Enemy e in enemies)
			e.gameObject.AddComponent<WaypointFollower>().waypointGroupName = "patrol";
		On(enemies);
		string log = "";
		Waypoint[] inside = new Waypoint[2];
		// 300 frames make 10 seconds.
		for (int frame = 0; frame < 300; frame++)
		{
			Engine.Frame();
			// The engine's part: the waypoint's trigger on arrival.
			for (int i = 0; i < 2; i++)
			{
				// inside remembers each robot's current waypoint, so the trigger is sent once per
				// arrival and not on every frame spent there.
				Waypoint at = group.waypoints.Find(w => w.transform.position == enemies[i].transform.position);
				if (at != null && at != inside[i])
				{
					at.SendMessage("OnTriggerEnter", enemies[i].collider);
					log += at.transform.position.x + "@" + Math.Round(Time.time) + " ";
				}
				inside[i] = at;
			}
		}
		// Both robots reach x 0 at about 1 second, x 5 at about 3, and x 10 at about 6; the
		// 2-second pause falls between the last two. After the stop the walk weight is 0.
		Assert.Equal("0@1 0@1 5@3 5@3 10@6 10@6 ", log);
		Assert.Equal(0, enemies[0].animation["walk"].weight);
	}
}
