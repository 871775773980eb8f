/*
 * Checks player progression: XP and levels, saving and restoring, scene loads that store progress,
 * death and mission failure, spawning, level-gated objects, analytics, damage rules, regeneration
 * and difficulty. PlayerObject assembles the whole player inactive so that every field is set
 * before it wakes. NewPlayer activates it and runs one frame. Mission gives the scene a HUD with a
 * MissionController, and LoadSceneNow drives a LoadScene exit. Several tests call Managers first,
 * so that DataManager and the goods exist before the player reads them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Q = QualifiedByPlayerLevel;

public class ProgressionTests : SceneTest
{
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Adds the single-bullet gun to the given object, with a child muzzle flash, and returns that
	/// same object.
	/// </summary>
	static GameObject Gun(GameObject go)
	{
		go.AddComponent<AutoFireSingleBullet>().muzzleFlashFront = Child(go, "flash");
		return go;
	}

	/// <summary>
	/// Built inactive so that the weapons, effects, fog, helmet and joystick are set before Player
	/// wakes; passing false leaves it inactive for use as a prefab or for adding components first.
	/// </summary>
	static GameObject PlayerObject(bool activate = true)
	{
		GameObject go = Inactive("Player", typeof(Rigidbody), typeof(CapsuleCollider), typeof(Armory),
			typeof(ParticleEffectsController), typeof(FogOfWarRevealer), typeof(Player), typeof(PlayerDeathHandler));
		go.tag = "Player";
		// The one weapon is a child gun, which GetComponentInChildren<AutoFire> finds when ammo
		// and damage are checked.
		go.GetComponent<Armory>().weapons = new[] { new Armory.Weapon { name = "rifle", weaponObject = Gun(Child(go, "rifle")) } };
		ParticleEffectsController effects = go.GetComponent<ParticleEffectsController>();
		effects.levelUpEffects = new[] { Child(go, "fx").AddComponent<ParticleEmitter>() };
		// Starting with emit off lets the level-up test see the level-up turn it on.
		effects.levelUpEffects[0].emit = false;
		go.AddComponent<PlayerMoveController>().moveJoystick = Child(go, "pad").AddComponent<Joystick>();
		Player player = go.GetComponent<Player>();
		player.effectsController = effects;
		player.fogOfWar = go.GetComponent<FogOfWarRevealer>();
		player.helmet = Child(go, "helmet").AddComponent<Renderer>();
		// Stats is not added above, so one of the added components must bring it. isPersisted is
		// set because the save test expects health and armor back on the next player.
		go.GetComponent<Stats>().isPersisted = true;
		go.active = activate;
		return go;
	}

	static Player NewPlayer()
	{
		Player player = PlayerObject().GetComponent<Player>();
		Engine.Frame();
		return player;
	}

	static HUDController Mission()
	{
		GameObject go = Inactive("hud", typeof(HUDController), typeof(MissionController));
		HUDController hud = go.GetComponent<HUDController>();
		// One label serves as both the brief and the completed label.
		hud.missionBriefLabel = hud.missionCompletedLabel = Child(go, "done").AddComponent<UILabel>();
		hud.missionCompletedRoot = hud.missionCompletedLabel.gameObject;
		hud.missionFailRoot = Child(go, "fail");
		go.active = true;
		return hud;
	}

	/// <summary>
	/// The spawner index 2 is what the load test later expects to find stored as spawnIndex. The
	/// frame runs before LoadSceneNow is sent, so that the component has started.
	/// </summary>
	static void LoadSceneNow(string scene, bool fromAssetBundle)
	{
		LoadScene load = new GameObject("exit").AddComponent<LoadScene>();
		load.sceneToLoad = scene;
		load.spawnerIndex = 2;
		load.fromAssetBundle = fromAssetBundle;
		Engine.Frame();
		load.SendMessage("LoadSceneNow");
	}

	[Fact]
	public void XPLevelsUpAndKillsAwardIt()
	{
		DataManager dm = Managers().GetComponent<DataManager>();
		PlayerPrefs.SetInt("difficulty", (int)Player.Difficulty.Hard);
		Player player = NewPlayer();
		int changed = 0;
		player.OnLevelChanged += (p, level) => changed = level;
		player.Stats.health = 50;
		player.AwardXP(130);
		// On Hard, 130 XP is expected to give level 2 with 30 XP left and 300 needed for the next
		// level; the event and the stored level both report 2.
		Assert.Equal(new[] { 2, 30, 300, 2, 2 }, new[] { player.Level, player.XP, player.XPForNextLevel, changed, dm.GetInt("level", 0) });
		// The level-up raises maxHealth to 102 and maxArmor to 101, heals fully from 50, and
		// stores both maxima.
		Assert.Equal(new[] { 102f, 102f, 101f, 102f, 101f }, new[] { player.Stats.maxHealth, player.Stats.health,
			player.Stats.maxArmor, dm.GetFloat("maxHealth", 0), dm.GetFloat("maxArmor", 0) });
		Assert.True(player.effectsController.levelUpEffects[0].emit);
		player.fullHealAtLevelUp = false;
		player.Stats.health = 50;
		player.LevelUp(1);
		// With full heal off, one more level raises health from 50 to 52 instead of to full.
		Assert.Equal(52f, player.Stats.health);
		Enemy enemy = new GameObject("enemy").AddComponent<Enemy>();
		enemy.level = 3;
		enemy.GetComponent<Stats>().OnDamage(500, Vector3.up, WeaponType.Ballistic);
		// A level 3 enemy's kill is expected to leave XP at 30, while the level 2 sentry below
		// adds 20.
		Assert.Equal(30, player.XP);
		// The sentry gun is a child of an inactive object holding Stats; activating that parent
		// wakes all of it.
		GameObject sentry = Gun(Child(Inactive("sentry", typeof(Stats)), "gun"));
		Child(sentry, "muzzleFlash");
		Child(sentry, "bulletSpawn");
		sentry.AddComponent<SphereCollider>();
		sentry.AddComponent<AudioSource>();
		sentry.AddComponent<SentryGun>().level = 2;
		sentry.transform.parent.gameObject.active = true;
		Engine.Frame();
		sentry.SendMessage("OnKilled");
		Assert.Equal(50, player.XP);
	}

	[Fact]
	public void SaveAndRestoreThePlayer()
	{
		Managers();
		VirtualGoodsManager.instance.FindGoodByName("armor_kit").Give(3);
		Player player = NewPlayer();
		player.LevelUp(2);
		player.AwardXP(40);
		player.Generation = 3;
		player.Heads = 4;
		player.Progress = "warehouse";
		player.Stats.health = 42;
		player.Stats.armor = 7;
		player.GetComponentInChildren<AutoFire>().ammo = 33;
		player.AddHealthKit(2);
		player.AddStimKit(4);
		float progress = 0, saved = 0;
		GameSaveManager.OnGameSaveManagerProgress += p => progress = p;
		GameSaveManager.OnSaved += () => saved++;
		// Save(true) reports nothing at once, and the saved and progress callbacks each reach 1
		// within 0.2 s. Save(false) below completes before it returns.
		GameSaveManager.Instance.Save(true);
		Assert.Equal(0, saved);
		Engine.Run(0.2f);
		Assert.Equal(new[] { 1f, 1f }, new[] { saved, progress });
		GameSaveManager.Instance.Save(false);
		Assert.Equal(new[] { 2f, 2f }, new[] { saved, VirtualGoodsManager.instance.FindGoodByName("health_kit").quantity });
		// An undefined kit type, 9, reports 0 kits.
		Assert.Equal(new[] { 2, 3, 4, 0 }, Array.ConvertAll(new[] { VitalityKitType.Health, VitalityKitType.Armor,
			VitalityKitType.Stim, (VitalityKitType)9 }, player.KitQuantity));

		UnityEngine.Object.Destroy(player.gameObject);
		player = NewPlayer();
		// A fresh player reads back the saved level, XP, generation, heads and ammo; after two
		// level-ups maxHealth is 104.
		Assert.Equal(new[] { 3, 30, 3, 4, 33 }, new[] { player.Level, player.XP, player.Generation, player.Heads,
			player.GetComponentInChildren<AutoFire>().ammo });
		Assert.Equal("warehouse", player.Progress);
		Assert.Equal(new[] { 42f, 7f, 104f }, new[] { player.Stats.health, player.Stats.armor, player.Stats.maxHealth });
	}

	[Fact]
	public void LoadSceneNowSavesAndLoadsOrHandsOver()
	{
		// The managers must survive the level loads, since the test reads DataManager after them.
		UnityEngine.Object.DontDestroyOnLoad(Managers());
		DataManager dm = DataManager.instance;
		AssetBundleManager.Instance.assets[0].url = "file://" + typeof(Player).Assembly.Location;
		NewPlayer();
		LoadSceneNow("playhaven", false);
		Engine.Run(0.5f);
		// Half a second after a direct load, the progress is stored but the level is not yet
		// loaded; 0.6 s later it is, with spawn index 2 stored.
		Assert.Equal(new[] { "", "playhaven" }, new[] { Application.loadedLevelName, dm.GetString("progress") });
		Engine.Run(0.6f);
		Assert.Equal(new[] { "playhaven", "2" }, new[] { Application.loadedLevelName, dm.GetInt("spawnIndex", 0).ToString() });

		NewPlayer();
		LoadSceneNow("hq", true);
		// Frames are run until the bundle load reaches "hq"; progress is expected to stay
		// "playhaven".
		for (int i = 0; i < 100000 && Application.loadedLevelName != "hq"; i++)
			Engine.Frame();
		Assert.Equal("playhaven", dm.GetString("progress"));

		HUDController hud = Mission();
		NewPlayer();
		LoadSceneNow("warehouse", true);
		Engine.Run(2);
		// With a MissionController present, the load is handed to the mission. "warehouse" is
		// stored as progress, but "hq" stays loaded and the completed panel shows.
		Assert.Equal(new[] { "hq", "warehouse" }, new[] { Application.loadedLevelName, dm.GetString("progress") });
		Assert.True(hud.missionCompletedRoot.active);
	}

	[Fact]
	public void AutoSaveTriggerAndResetSetProgress()
	{
		UnityEngine.Object.DontDestroyOnLoad(Managers());
		DataManager dm = DataManager.instance;
		Application.LoadLevel("warehouse");
		Engine.Frame();
		Collider player = NewPlayer().collider;
		GameObject trigger = Inactive("trigger", typeof(BoxCollider), typeof(TriggerToLoadScene), typeof(AutoSave), typeof(ResetPlayerToFirstScene));
		trigger.GetComponent<TriggerToLoadScene>().sceneToLoad = "hq";
		trigger.active = true;

		// AutoSave records the level that is loaded, "warehouse".
		trigger.SendMessage("AutoSaveNow");
		Engine.Run(0.2f);
		Assert.Equal("warehouse", dm.GetString("progress"));
		trigger.SendMessage("OnTriggerEnter", player);
		Engine.Run(0.2f);
		Assert.Equal("hq", dm.GetString("progress"));
		trigger.SendMessage("ResetPlayerToFirstSceneNow");
		trigger.SendMessage("OnTriggerEnter", player);
		Engine.Run(0.2f);
		// After the reset, entering the trigger stores "infiltration" as progress. The level loads
		// later, reaching "hq" within another 0.7 s.
		Assert.Equal(new[] { "infiltration", "warehouse" }, new[] { dm.GetString("progress"), Application.loadedLevelName });
		Engine.Run(0.7f);
		Assert.Equal("hq", Application.loadedLevelName);
	}

	[Fact]
	public void PlayerDeathResetsAndFailsTheMission()
	{
		DataManager dm = Managers().GetComponent<DataManager>();
		HUDController hud = Mission();
		Player player = NewPlayer();
		player.Progress = "hq";
		// Zero health and armor, so the death saves fresh values; the expected ones are 100 health
		// and 25 armor.
		player.Stats.health = player.Stats.armor = 0;
		int generation = 0;
		player.OnGenerationChanged += (p, g) => generation = g;

		player.SendMessage("OnPlayerDied");
		Assert.False(player.GetComponent<PlayerMoveController>().enabled || player.GetComponent<FreeMovementMotor>().enabled);
		Assert.True(player.rigidbody.isKinematic);
		Assert.Equal(new[] { 100f, 25f }, new[] { dm.GetFloat("health", 0), dm.GetFloat("armor", 0) });
		// Death raises the generation to 2, clears the spawn index to -1, sets showIntro and
		// rewinds progress to "infiltration".
		Assert.Equal(new[] { 2, 2, -1, 1 }, new[] { generation, dm.GetInt("generation", 0), dm.GetInt("spawnIndex", 0), dm.GetInt("showIntro", 0) });
		Assert.Equal("infiltration", dm.GetString("progress"));
		// The fail panel appears between 2.9 and 3.1 seconds after death.
		Engine.Run(2.9f);
		Assert.False(hud.missionFailRoot.active);
		Engine.Run(0.2f);
		Assert.True(hud.missionFailRoot.active);

		// Without a HUD, a death loads "menu" after about three seconds.
		UnityEngine.Object.DestroyImmediate(hud.gameObject);
		NewPlayer().SendMessage("OnPlayerDied");
		Engine.Run(3.1f);
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void PlayerSpawnManagerSpawnsAtTheStoredIndex()
	{
		Managers();
		GameObject prefab = Engine.AsPrefab(PlayerObject(false));
		prefab.active = true;
		PlayerSpawnManager spawns = new GameObject("spawns").AddComponent<PlayerSpawnManager>();
		spawns.playerSpawners = new PrefabSpawner[2];
		for (int i = 0; i < 2; i++)
		{
			PrefabSpawner spawner = spawns.playerSpawners[i] = new GameObject("spawner").AddComponent<PrefabSpawner>();
			spawner.prefabToSpawn = prefab;
			spawner.transform.position = new Vector3(i, 0, 0);
		}
		spawns.defaultSpawner = 1;
		foreach (int index in new[] { -1, 0, 2 })
		{
			PlayerPrefs.SetInt(PlayerSpawnManager.KEY_DATA_SPAWN_INDEX, index);
			spawns.Spawn();
			// Index -1 falls back to defaultSpawner 1 at x = 1. Index 0, and index 2 beyond the
			// two spawners, are both expected at x = 0.
			Assert.Equal(index < 0 ? 1f : 0f, Player.instanceGO.transform.position.x);
		}
	}

	[Fact]
	public void PrefabSpawnerModesSignalTheCheckpoint()
	{
		GameObject prefab = Engine.AsPrefab(new GameObject("crate"));
		SpawnAtCheckpoint mover = new GameObject("mover").AddComponent<SpawnAtCheckpoint>();
		mover.checkpoint = new GameObject("checkpoint").transform;
		mover.checkpoint.position = new Vector3(5, 0, 5);
		Stats dead = new GameObject("dead").AddComponent<Stats>();
		dead.health = 0;
		dead.dead = true;
		GameObject spawners = Inactive("spawners");
		// One spawner for each WhenToSpawn value, each signalling the mover when it spawns, so the
		// crate counts follow from how many modes act on wake, on SpawnIt and on re-activation.
		foreach (PrefabSpawner.WhenToSpawn when in Enum.GetValues(typeof(PrefabSpawner.WhenToSpawn)))
		{
			PrefabSpawner spawner = Child(spawners, when.ToString()).AddComponent<PrefabSpawner>();
			spawner.prefabToSpawn = prefab;
			spawner.whenToSpawn = when;
			spawner.onSpawnedSignals.receivers = new[] { new ReceiverItem { receiver = mover.gameObject } };
		}
		spawners.active = true;
		Engine.Frame();
		// Activation is expected to spawn 3 crates, move the mover to the checkpoint's x of 5, and
		// revive the dead Stats to 100.
		Assert.Equal(new[] { 3f, 5f, 100f }, new[] { Crates(), mover.transform.position.x, dead.health });
		Assert.False(dead.dead);
		spawners.BroadcastMessage("SpawnIt");
		spawners.active = false;
		spawners.active = true;
		Assert.Equal(8, Crates());
	}

	static int Crates()
	{
		// Spawned copies must keep the name "crate" to be counted.
		return Array.FindAll(UnityEngine.Object.FindObjectsOfType(typeof(Transform)) as Transform[], t => t.name == "crate").Length;
	}

	[Fact]
	public void QualifiedByPlayerLevelActsByLevel()
	{
		Managers();
		PlayerPrefs.SetInt("level", 4);
		// Stored level 4 with "enable when above 3": the object stays inactive until a player
		// exists, then turns on.
		GameObject later = Qualified(Q.Action.Enable, Q.Operation.GreaterThan, 3);
		Assert.False(later.active);
		NewPlayer();
		Assert.True(later.active);
		// Level 4 is not below 4, so that object stays on; it is below 5, so the second object
		// disables itself.
		Assert.True(Qualified(Q.Action.Disable, Q.Operation.LessThan, 4).active);
		Assert.False(Qualified(Q.Action.Disable, Q.Operation.LessThan, 5).active);
	}

	static GameObject Qualified(Q.Action action, Q.Operation levelIs, int what)
	{
		Q rule = Inactive("qualified", typeof(Q)).GetComponent<Q>();
		rule.action = action;
		rule.levelIs = levelIs;
		rule.what = what;
		rule.gameObject.active = true;
		return rule.gameObject;
	}

	[Fact]
	public void PlayerAnalyticsLogsAndTopsUpKits()
	{
		Managers();
		Player player = PlayerObject(false).GetComponent<Player>();
		// Off at the start, it sets up when it is turned on.
		player.gameObject.AddComponent<PlayerAnalytics>().enabled = false;
		player.gameObject.active = true;
		Assert.Equal(0, player.HealthKitQuantity);
		player.GetComponent<PlayerAnalytics>().enabled = true;
		Engine.Run(1.1f);
		player.Stats.health = 50;
		player.UseKit(VitalityKitType.Health);
		player.LevelUp(1);
		player.Stats.OnDamage(500, Vector3.forward, WeaponType.Energy);
		player.UseKit(VitalityKitType.Stim);
		// Exactly one analytics log is expected under GameData, with each record following "] ".
		string log = File.ReadAllText(Assert.Single(Directory.GetFiles(DataManager.GetDocumentsPath() + "/GameData", "playeranalytics-*.log")));
		foreach (string line in new[] { "position:0,0,0", "kit:health", "level:2", "death:0", "invinsible:True" })
			Assert.Contains("] " + line, log);
		// Kits start at 0, and 998 health kits are expected after enabling and one use.
		Assert.Equal(998, player.HealthKitQuantity);
	}

	[Fact]
	public void ModsClampAndOnDamageRules()
	{
		Stats stats = new GameObject("target").AddComponent<Stats>();
		stats.HealthMod(30, true);
		stats.ArmorMod(80, false);
		stats.AmmoMod(2000, true);
		// Mods are capped at 100 health and 1000 ammo, and armor ends at 0.
		Assert.Equal(new[] { 100f, 0f, 1000f }, new[] { stats.health, stats.armor, stats.ammo });
		int died = 0;
		stats.OnDied += s => died++;
		Stats witness = new GameObject("witness").AddComponent<Stats>();
		witness.health = 1;
		stats.dieSignals.receivers = new[] { new ReceiverItem { receiver = witness.gameObject, action = "HealFull" } };
		stats.armor = 10;
		stats.energyWeaponM = 2;
		stats.armorAbsorptionFactor = 0.5f;

		Action<float> hit = amount => stats.OnDamage(amount, Vector3.up, WeaponType.Energy);
		stats.invincible = true;
		// Damage while invincible and zero damage both change nothing.
		hit(10);
		stats.invincible = false;
		hit(0);
		hit(5);
		// Energy damage of 5 doubled by energyWeaponM is expected to cost 5 armor and no health;
		// 20 then leaves 85 health and no armor.
		Assert.Equal(new[] { 100f, 5f }, new[] { stats.health, stats.armor });
		hit(20);
		Assert.Equal(new[] { 85f, 0f }, new[] { stats.health, stats.armor });
		Assert.Equal(1f, witness.health);
		stats.OnDamage(200, Vector3.up, WeaponType.Ballistic);
		stats.OnDamage(200, Vector3.up, WeaponType.Ballistic);
		// Two lethal hits raise OnDied once, and the die signal's HealFull brings the witness from
		// 1 to 100.
		Assert.Equal(new[] { 0f, 100f, 1f }, new[] { stats.health, witness.health, died });
		Assert.True(stats.dead);
	}

	[Fact]
	public void HealthRegeneratesAfterThreeSecondsEachTime()
	{
		Stats stats = new GameObject("regen").AddComponent<Stats>();
		stats.regenerateHealth = true;
		stats.healthRegenerateSpeed = 5;
		Engine.Frame();
		// Two rounds show the three-second delay restarts on each hit: at 2.9 s health is still
		// 80, and ten seconds later it is back to 100.
		for (int round = 0; round < 2; round++)
		{
			stats.OnDamage(20, Vector3.up, WeaponType.Natural);
			Engine.Run(2.9f);
			Assert.Equal(80f, stats.health);
			Engine.Run(10);
			Assert.Equal(100f, stats.health);
		}
	}

	[Fact]
	public void StoredDifficultySetsDamageAndTruncatesXP()
	{
		Managers();
		foreach (int difficulty in new[] { 0, 1, 2, 3 })
		{
			PlayerPrefs.SetInt("difficulty", difficulty);
			Player player = NewPlayer();
			int events = 0;
			player.OnXPChanged += (p, xp) => events++;
			player.AwardXP(5);
			player.AwardXP(0);
			// Five XP is stored as 2, 3, 5 and 6 for difficulties 0 to 3. AwardXP(0) raises no
			// event, so only one is counted.
			Assert.Equal(new[] { 2, 3, 5, 6 }[difficulty], player.XP);
			Assert.Equal(1, events);
			Assert.Equal(new[] { 0.75f, 1, 1, 1.5f }[difficulty], player.Stats.explosiveWeaponM);
			Assert.Equal(new[] { 40f, 30, 20, 15 }[difficulty], player.GetComponentInChildren<AutoFire>().damagePerSecond);
		}
	}
}
