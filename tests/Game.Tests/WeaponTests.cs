/*
 * Exercises weapons, damage, traps, feedback and kits in small scenes built from helpers. Make
 * creates a component on an inactive object named after its type, so fields can be set before
 * activation, and Live activates it at once. Target places a tagged enemy with a collider and
 * rigidbody, and Gun gives a raycast gun with a bullet prefab. NewPlayer adds managers only when
 * none exist and arms the player with named hit-scan guns. Receiver counts signals, and Enter and
 * Contact stand in for physics messages.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Weapons, damage, traps, feedback and vitality kits, in small scenes.</summary>
public class WeaponTests : SceneTest
{
	/// <summary>Counts the signals it gets.</summary>
	class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Counts OnSignal and OnOutOfAmmo together.
		/// </summary>
		public int count;
		void OnSignal() { count++; }
		void OnOutOfAmmo() { count++; }
	}

	/// <summary>A T on a new inactive object, after the other components.</summary>
	static T Make<T>(params System.Type[] others) where T : Component
	{
		// T is appended after the others, so it is added last, after any components it needs.
		return Inactive(typeof(T).Name, others.Append(typeof(T)).ToArray()).GetComponent<T>();
	}

	static T Live<T>(params System.Type[] others) where T : Component
	{
		T component = Make<T>(others);
		component.gameObject.active = true;
		return component;
	}

	static GameObject Prefab(params System.Type[] types)
	{
		// Registered as a prefab while inactive, then activated so that spawned copies start
		// active.
		GameObject go = Engine.AsPrefab(Inactive("prefab", types));
		go.active = true;
		return go;
	}

	static Stats Target(float x, float z)
	{
		var stats = Make<Stats>(typeof(BoxCollider), typeof(Rigidbody));
		stats.tag = "Enemy";
		stats.transform.position = new Vector3(x, 0, z);
		stats.gameObject.active = true;
		return stats;
	}

	static T Gun<T>() where T : AutoFire
	{
		var gun = Make<T>(typeof(PerFrameRaycast));
		gun.muzzleFlashFront = new GameObject();
		gun.bulletPrefab = Prefab(typeof(SimpleBullet));
		return gun;
	}

	/// <summary>A player (and the managers if none) with hit-scan weapons of these names.</summary>
	static Player NewPlayer(params string[] weapons)
	{
		// Unity's bool test on DataManager.instance is false for null and for a destroyed object,
		// and only then are managers created.
		if (!DataManager.instance)
			Managers();
		var player = Make<Player>(typeof(CapsuleCollider), typeof(Armory));
		player.tag = "Player";
		player.GetComponent<Armory>().weapons = weapons.Select(name =>
		{
			AutoFire gun = Gun<AutoFireSingleBullet>();
			gun.transform.parent = player.transform;
			// Each gun sits one unit in front of the player as its child.
			gun.transform.localPosition = Vector3.forward;
			return new Armory.Weapon { name = name, weaponObject = gun.gameObject };
		}).ToArray();
		player.gameObject.active = true;
		return player;
	}

	static Transform MainCamera()
	{
		var shake = Make<CameraShake>(typeof(Camera));
		shake.tag = "MainCamera";
		shake.shakeTime = 0.3f;
		shake.shakeDistance = 0.1f;
		shake.gameObject.active = true;
		return shake.transform;
	}

	static SimpleBullet[] Tracers() => (SimpleBullet[])Object.FindObjectsOfType(typeof(SimpleBullet));

	/// <summary>
	/// Sends the other's collider, as the physics engine would on entry.
	/// </summary>
	static void Enter(Component trigger, Component other) => trigger.SendMessage("OnTriggerEnter", other.collider);

	/// <summary>
	/// A single default contact point, enough for handlers that read the first contact.
	/// </summary>
	static Collision Contact(Component other) => new Collision { collider = other.collider, contacts = new ContactPoint[1] };

	[Fact]
	public void HitScanHitsPushesSpendsAndRunsOut()
	{
		Stats target = Target(0, 10);
		var gun = Gun<AutoFireSingleBullet>();
		gun.autoFireListener = new GameObject();
		var listener = gun.autoFireListener.AddComponent<Receiver>();
		gun.gameObject.active = true;
		gun.ammo = 2;
		gun.OnStartFire();
		Engine.Run(0.5f);
		// Two shots at 10 units cost 4 health, push the target along +z, empty the gun and tell
		// the listener once.
		Assert.Equal(96, target.health);
		Assert.True(target.rigidbody.velocity.z > 0);
		Assert.Equal(0, gun.ammo);
		Assert.Equal(1, listener.count);

		// A miss: a tracer of 1000, no ammo spent.
		target.gameObject.active = false;
		gun.ammo = 1;
		gun.OnStartFire();
		Engine.Frame();
		// With the target gone, the miss spends no ammo and leaves a tracer longer than 900.
		Assert.Equal(1, gun.ammo);
		Assert.Contains(Tracers(), b => b.dist > 900);
	}

	[Fact]
	public void ShotgunScalesDamageByRange()
	{
		// Beside (doubled), close, middle (a third), far on a side pellet (a fifth).
		float[,] cases = { { 0.9f, 0, 96 }, { 0, 1, 98 }, { 0, 6, 100 - 2 / 3f }, { 5.5f, 9.5f, 99.6f } };
		for (int i = 0; i < 4; i++)
		{
			// Each case starts from a fresh engine, so no target or tracer from the case before
			// remains.
			Engine.Reset();
			Stats target = Target(cases[i, 0], cases[i, 1]);
			var gun = Gun<AutoFireShotgun>();
			gun.fireDirectionRefs = new[] { -15, 15, -30, 30 }.Select(yaw =>
			{
				Transform direction = new GameObject().transform;
				direction.rotation = Quaternion.Euler(0, yaw, 0);
				return direction;
			}).ToArray();
			gun.gameObject.active = true;
			gun.ammo = 1;
			gun.OnStartFire();
			Engine.Frame();
			Assert.Equal(cases[i, 2], target.health, 3);
			// Four direction references at ±15 and ±30 degrees, with five tracers expected per
			// shot.
			Assert.Equal(5, Tracers().Length);
		}
	}

	[Fact]
	public void ProjectilesHitTaggedCollidersAndExpire()
	{
		Stats target = Target(0, 1.5f);
		var gun = Make<AutoFireProjectile>();
		gun.muzzleFlashFront = new GameObject();
		gun.bulletPrefab = Prefab(typeof(SphereCollider), typeof(RealBullet));
		gun.frequency = 1;
		gun.fireDelay = 0.2f;
		gun.maxDistance = 2;
		gun.gameObject.active = true;
		gun.ammo = 2;
		gun.OnStartFire();
		Engine.Run(0.1f);
		// fireDelay 0.2 means no bullet at 0.1 s; one exists by 0.3 s.
		Assert.Null(Object.FindObjectOfType(typeof(RealBullet)));
		Engine.Run(0.2f);
		var bullet = (RealBullet)Object.FindObjectOfType(typeof(RealBullet));
		// Frames run until the bullet is inside the target, and only then is the trigger sent.
		while (!target.collider.bounds.Contains(bullet.transform.position))
			Engine.Frame();
		Enter(bullet, target);
		Assert.Equal(80, target.health);
		Assert.False(bullet.gameObject.active);

		// Reused for the next shot; maxDistance ends it.
		gun.transform.rotation = Quaternion.Euler(0, 90, 0);
		Engine.Run(1);
		// After the gun turns 90 degrees, the next shot reuses the same bullet object, and the
		// 2-unit maxDistance deactivates it within 0.25 s.
		Assert.True(bullet.gameObject.active);
		Engine.Run(0.25f);
		Assert.False(bullet.gameObject.active);
	}

	[Fact]
	public void GrenadeBlowsOnTaggedFirstContactOrFuse()
	{
		Transform camera = MainCamera();
		Stats near = Target(0, 2);
		var settings = Prefab(typeof(SphereCollider), typeof(GrenadeBullet)).GetComponent<GrenadeBullet>();
		// ~0 covers every layer.
		settings.damageLayers = ~0;
		settings.damageCurve = AnimationCurve.Linear(0, 1, 10, 0);
		settings.explodeEffect = Prefab();
		var grenade = Spawner.Spawn(settings.gameObject, Vector3.zero, Quaternion.identity).GetComponent<GrenadeBullet>();
		grenade.damage = 50;
		// A first bounce off another leaves it to the fuse.
		grenade.SendMessage("OnCollisionEnter", Contact(new GameObject().AddComponent<BoxCollider>()));
		grenade.SendMessage("OnCollisionEnter", Contact(near));
		Assert.Equal(100, near.health);
		Vector3 cameraAt = camera.position;
		Engine.Run(0.6f);
		// The curve falls from 1 at 0 to 0 at 10, so at 2 units the factor is 0.8: 50 × 0.8 = 40
		// damage, and health goes from 100 to 60.
		Assert.Equal(60, near.health, 3);
		Assert.NotEqual(cameraAt, camera.position);

		// Placed before it wakes again.
		Spawner.Spawn(settings.gameObject, Vector3.zero, Quaternion.Euler(0, 90, 0));
		// Spawning the same prefab again is expected to place the same grenade, now moving along
		// +x from the 90-degree turn.
		Assert.True(grenade.rigidbody.velocity.x > 0);
		grenade.SendMessage("OnCollisionEnter", Contact(near));
		// A tagged first contact explodes at once: another 40 damage, from 60 to 20.
		Assert.Equal(20, near.health, 3);
	}

	[Fact]
	public void MultiMuzzleAndUpTheAssDamage()
	{
		Player player = NewPlayer();
		player.transform.position = new Vector3(0, 0, 10);
		var robot = Make<AutoFireMultiMuzzle>();
		robot.bulletPrefab = Prefab(typeof(SimpleBullet));
		robot.spawnPoints = new[] { robot.transform };
		robot.gameObject.active = true;
		robot.OnStartFire();
		Engine.Run(0.2f);
		// One robot burst over 0.2 s costs 4 health.
		Assert.Equal(96, player.Stats.health);

		var ass = Live<UpRobotsAss>(typeof(BoxCollider), typeof(UpTurretsAss));
		ass.GetComponent<UpTurretsAss>().turretAutofireScript = ass.robotAutoFireScript = robot;
		ass.weaponCountMultiplier = 2;
		Enter(ass, player);
		Engine.Run(0.5f);
		// Entering the trigger and waiting deals nothing more; damage comes only from staying.
		Assert.Equal(96, player.Stats.health);
		// Turret 2 and robot 2 x 2, once a 1/frequency.
		ass.SendMessage("OnTriggerStay", player.collider);
		ass.SendMessage("OnTriggerStay", player.collider);
		Assert.Equal(90, player.Stats.health);
	}

	[Fact]
	public void ArmoryFiresTakesPickupsAndSavesAmmo()
	{
		Player player = NewPlayer("rifle", "shotgun");
		var armory = player.GetComponent<Armory>();
		Target(0, 10);
		int ranOut = 0;
		Armory.ArmoryHandler counter = () => ranOut++;
		// The event is static and is unsubscribed below, so the counter does not outlive this
		// test.
		Armory.OnRanOutOfAmmo += counter;
		var box = Live<ArmoryItem>(typeof(BoxCollider));
		box.weaponName = "rifle";
		box.ammo = 2;
		Enter(box, player);
		player.SendMessage("OnStartFire");
		Engine.Run(0.5f);
		Armory.OnRanOutOfAmmo -= counter;
		// The rifle box's 2 rounds run out once within half a second.
		Assert.Equal(1, ranOut);

		armory.CycleWeaponForward();
		Assert.True(armory.weapons[1].weaponObject.active && !armory.weapons[0].weaponObject.active);
		armory.AddAmmo("shotgun", 7);
		GameSaveManager.Instance.Save(false);
		Object.DestroyImmediate(player.gameObject);
		// The added shotgun ammo is saved and read back by a fresh player with the same weapon
		// names.
		Assert.Equal(7, NewPlayer("rifle", "shotgun").GetComponent<Armory>().weapons[1].AutoFire.ammo);
	}

	[Fact]
	public void CockedMeleeHitsByAccuracyAndUncocks()
	{
		Player player = NewPlayer();
		var melee = Live<MeleeWeapon>(typeof(BoxCollider));
		melee.damage = 15;
		melee.damageDirectionReference = melee.transform;
		Engine.Frame();
		foreach (float accuracy in new[] { 1, 0 })
		{
			melee.accuracy = accuracy;
			melee.Cock(true);
			Enter(melee, player);
			// Accuracy 1 hits for 15 and accuracy 0 misses, so health stays 85 in both rounds, and
			// the collider turns off after each strike.
			Assert.Equal(85, player.Stats.health);
			Assert.False(melee.collider.enabled);
		}
	}

	[Fact]
	public void ForcefieldAndDeathTrapHurtThePlayer()
	{
		Player player = NewPlayer();
		var field = Live<Forcefield>(typeof(BoxCollider), typeof(Renderer), typeof(Light));
		field.forcefieldDoesDamage = true;
		field.SendMessage("OnCollisionEnter", Contact(player));
		Assert.Equal(90, player.Stats.health);

		var pit = Make<TriggerPlayerDeathTrapDOT>(typeof(BoxCollider));
		pit.tickTime = 0.5f;
		pit.gameObject.active = true;
		Enter(pit, player);
		Engine.Run(0.6f);
		// One 0.5 s tick costs 40, from 90 to 50, and leaving the trap stops further damage.
		Assert.Equal(50, player.Stats.health);
		pit.SendMessage("OnTriggerExit", player.collider);
		Engine.Run(1);
		Assert.Equal(50, player.Stats.health);
		Enter(pit, player);
		Engine.Run(2);
		Assert.True(player.Stats.dead);

		// Out and back in within a tick: only the new loop deals damage, 1000 - 200, then 160 a tick.
		Stats crate = Target(0, 0);
		crate.health = 1000;
		Enter(pit, crate);
		pit.SendMessage("OnTriggerExit", crate.collider);
		Enter(pit, crate);
		Engine.Run(0.6f);
		Assert.Equal(480, crate.health);
	}

	[Fact]
	public void TrippedLaserBlowsTheBombItsCircuitArms()
	{
		MainCamera();
		Stats robot = Target(0, 3);
		var receiver = new GameObject().AddComponent<Receiver>();
		var bomb = Make<TripLaserBomb>(typeof(BoxCollider), typeof(AudioSource));
		bomb.damageLayers = ~0;
		bomb.damageCurve = AnimationCurve.Linear(0, 1, 6, 0);
		bomb.explosionPrefab = bomb.scorchMarkFloorPrefab = Prefab();
		bomb.spawnExplosionAt = bomb.scorchFloorRef = bomb.transform;
		bomb.signalsOnDestroy.receivers = new[] { new ReceiverItem { receiver = receiver.gameObject } };
		bomb.gameObject.active = true;
		var circuit = Live<Circuit>();
		circuit.startActive = true;
		circuit.nodes.Add(bomb);
		Engine.Frame();
		// Toggling the circuit off disables the bomb's collider, and toggling it on restores it.
		circuit.Toggle();
		Assert.False(bomb.collider.enabled);
		circuit.Toggle();
		Assert.True(bomb.collider.enabled);

		var laser = Live<TripLaser>();
		laser.tripListener = bomb.gameObject;
		Enter(laser, robot);
		// The curve falls from 1 at 0 to 0 at 6, so at 3 units the factor is 0.5 and health is
		// expected at 50; the destroy signal reaches the receiver once.
		Assert.Equal(50, robot.health, 3);
		Assert.Equal(1, receiver.count);
		Engine.Run(1);
		Assert.False(bomb.gameObject.active);
		// A second later the bomb is gone and its scorch mark is active.
		Assert.True(bomb.scorchMarkFloor.active);
	}

	[Fact]
	public void VitalityKitsPickedUpAndUsed()
	{
		Player player = NewPlayer();
		Stats stats = player.Stats;
		stats.maxArmor = 100;
		var field = Make<PersonalForceFieldController>(typeof(Renderer));
		field.transform.parent = player.transform;
		field.renderers = new[] { field.renderer };
		field.renderer.enabled = false;
		stats.invincibleField = field.transform;
		UILabel[] labels = new[] { VitalityKitType.Health, VitalityKitType.Armor, VitalityKitType.Stim }.Select(type =>
		{
			var item = Live<InventoryItem>(typeof(BoxCollider), typeof(AudioSource));
			// Item IDs follow the goods names, such as "health_kit", and each pickup gives 2.
			item.itemId = type.ToString().ToLower() + "_kit";
			item.quantity = 2;
			item.audioSource = item.audio;
			Enter(item, player);
			var button = Live<ButtonUseVitalityKit>(typeof(BoxCollider), typeof(UIButton), typeof(UILabel));
			button.type = type;
			button.quantityButton = button.GetComponent<UIButton>();
			return button.quantityLabel = button.GetComponent<UILabel>();
		}).ToArray();
		// Presses go to the labels, which share an object with their buttons.
		void Press(int kit) => labels[kit].SendMessage("OnPress", true);
		Engine.Frame();

		// Refused at full health.
		Press(0);
		stats.OnDamage(60, Vector3.forward, WeaponType.Ballistic);
		Press(0);
		Press(1);
		Press(1);
		Assert.Equal(100, stats.health);
		Assert.Equal(100, stats.armor);
		// After 60 damage, one health kit and two armor kits restore 100 health and 100 armor; the
		// labels show the counts left in three digits.
		Assert.Equal("001", labels[0].text);
		Assert.Equal("000", labels[1].text);

		// Stim: invincible in the force field, refused meanwhile.
		Press(2);
		Press(2);
		Engine.Frame();
		// The second stim is refused while the first is active, leaving one.
		Assert.Equal("001", labels[2].text);
		Assert.True(field.gameObject.active && field.renderer.enabled);
		stats.OnDamage(60, Vector3.forward, WeaponType.Ballistic);
		// While invincible, 60 damage leaves armor untouched, and within 15 s the effect and the
		// field end.
		Assert.Equal(100, stats.armor);
		Engine.Run(15);
		Assert.False(stats.invincible || field.gameObject.active);
		// With no armor kits left, that button is disabled.
		Assert.False(labels[1].GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void APickupEnablesItsKitButton()
	{
		Player player = NewPlayer();
		var button = Live<ButtonUseVitalityKit>(typeof(BoxCollider), typeof(UIButton), typeof(UILabel));
		button.type = VitalityKitType.Stim;
		button.quantityButton = button.GetComponent<UIButton>();
		button.quantityLabel = button.GetComponent<UILabel>();
		Engine.Frame();
		button.SendMessage("OnPress", true);
		// With no stim kits, the button is disabled.
		Assert.False(button.quantityButton.isEnabled);

		var item = Live<InventoryItem>(typeof(BoxCollider), typeof(AudioSource));
		item.itemId = "stim_kit";
		item.quantity = 2;
		item.audioSource = item.audio;
		Enter(item, player);
		Assert.True(button.quantityButton.isEnabled);
		// Picking up 2 enables the button and shows "002"; a press then leaves 1.
		Assert.Equal("002", button.quantityLabel.text);
		button.SendMessage("OnPress", true);
		Assert.Equal(1, player.StimKitQuantity);
	}

	[Fact]
	public void FeedbackBarSoundAndShake()
	{
		Transform camera = MainCamera();
		var bar = Live<HealthBar>(typeof(BoxCollider));
		// HealthBar must bring a Stats, since the bar reads it from its own object.
		var stats = bar.GetComponent<Stats>();
		stats.armor = 5;
		stats.armorSound = Live<PlaySound>();
		stats.armorSound.audio.clip = new AudioClip { length = 1 };
		stats.OnDamage(25, Vector3.forward, WeaponType.Ballistic);
		// With armor to absorb, a hit plays the armor sound.
		Assert.True(stats.armorSound.audio.isPlaying);
		bar.SendMessage("ShotByPlayer");
		Engine.Frame();
		Assert.True(bar.enabled);
		stats.HealFull();
		Engine.Frame();
		// Being shot by the player turns the bar on, and a full heal turns it off after a frame.
		Assert.False(bar.enabled);

		// Only near by.
		Vector3 cameraAt = camera.position;
		camera.SendMessage("ShakeNow", Vector3.forward * 30);
		// A shake 30 units away leaves the camera still, while one at the camera moves it. With
		// shakeTime 0.3, it is back in place by 0.5 s.
		Assert.Equal(cameraAt, camera.position);
		camera.SendMessage("ShakeNow", cameraAt);
		Assert.NotEqual(cameraAt, camera.position);
		Engine.Run(0.5f);
		Assert.Equal(cameraAt, camera.position);
	}

	[Fact]
	public void SignalSenderDelaysAndFiresOnceWhenOnlyOnce()
	{
		var receiver = new GameObject().AddComponent<Receiver>();
		var signals = new SignalSender { onlyOnce = true, receivers = new[] {
			new ReceiverItem { receiver = receiver.gameObject }, new ReceiverItem { receiver = receiver.gameObject, delay = 0.5f } } };
		signals.SendSignals(receiver);
		signals.SendSignals(receiver);
		// onlyOnce ignores the second send. The undelayed receiver counts 1 at once, and the 0.5 s
		// one arrives by 0.6 s.
		Assert.Equal(1, receiver.count);
		Engine.Run(0.6f);
		Assert.Equal(2, receiver.count);
	}

	[Fact]
	public void HitSoundIsTheMaterialsElseTheDefault()
	{
		var metal = new PhysicMaterial();
		// With no manager present, the lookup gives null.
		Assert.Null(MaterialImpactManager.GetBulletHitSound(metal));
		var manager = new GameObject().AddComponent<MaterialImpactManager>();
		manager.defaultBulletHitSound = new AudioClip();
		manager.materials = new[] { new MaterialImpactManager.MaterialImpact { physicMaterial = metal, bulletHitSound = new AudioClip() } };
		Assert.Same(manager.materials[0].bulletHitSound, MaterialImpactManager.GetBulletHitSound(metal));
		// A known material gives its own sound; any other gives the default.
		Assert.Same(manager.defaultBulletHitSound, MaterialImpactManager.GetBulletHitSound(new PhysicMaterial()));
	}
}
