/*
 * Checks mission flow and HUD behaviour in small scenes. Scene builds the managers, a HUD with
 * every label and root it uses, a MissionController on "NURSERY", and a tagged player armory with
 * two weapons and the given armor. Tap stands in for a player touching a HUD button. Logged
 * captures console output so that PlayHaven placement requests can be checked. The tests cover the
 * brief, the damage and points tally, the completion text and the next level. They also cover
 * failure and asset-bundle loads, splats, pause, weapon cycling, the two keypads and the PlayHaven
 * handlers.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static CircuitTests;

public class MissionTests : SceneTest
{
	/// <summary>
	/// Builds the button inactive and sets its fields by reflection before activating it, so the
	/// component wakes with them already set; the button type defaults to ButtonDismiss. OnPress
	/// true and then false make one press and release.
	/// </summary>
	static void Tap(HUDController hud, string dismissMessage, Type type = null)
	{
		type = type ?? typeof(ButtonDismiss);
		GameObject go = Inactive("button", type);
		// Every button type passed in must declare a public hudController field, because GetField
		// returns null otherwise and SetValue would then throw.
		type.GetField("hudController").SetValue(go.GetComponent(type), hud);
		// Types without a public dismissMessage field, such as the pause and cycle buttons passed
		// in below, get null from GetField, and the ?. skips the assignment.
		type.GetField("dismissMessage")?.SetValue(go.GetComponent(type), dismissMessage);
		go.active = true;
		go.SendMessage("OnPress", true);
		go.SendMessage("OnPress", false);
	}

	/// <summary>
	/// Console.Out is restored in finally, so a throwing action still leaves the console as it was;
	/// the text written while the action ran is returned.
	/// </summary>
	internal static string Logged(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	/// <summary>
	/// Armor defaults to 0 and absorption to 1; the armor test passes 50 and 0.5 instead. The
	/// closing frame lets the HUD show the brief before the first assertion reads it.
	/// </summary>
	static HUDController Scene(float armor = 0, float armorAbsorption = 1)
	{
		Managers();
		HUDController hud = Make<HUDController>();
		hud.splatLabel = Active<UILabel>();
		hud.keypad = Active<KeypadController>();
		hud.keypadRoot = hud.keypad.gameObject;
		hud.missionBriefLabel = Active<UILabel>();
		hud.missionBriefRoot = hud.missionBriefLabel.gameObject;
		hud.missionCompletedLabel = Active<UILabel>();
		hud.missionCompletedRoot = hud.missionCompletedLabel.gameObject;
		hud.missionFailRoot = Active<UILabel>().gameObject;
		hud.pauseRoot = Active<UILabel>().gameObject;
		hud.gameObject.active = true;
		Active<MissionController>().currentMisson = "NURSERY";
		Armory armory = Make<Armory>(typeof(Player), typeof(CapsuleCollider));
		armory.tag = "Player";
		armory.GetComponent<Stats>().maxArmor = 100;
		armory.GetComponent<Stats>().armorAbsorptionFactor = armorAbsorption;
		armory.GetComponent<Stats>().armor = armor;
		// Two weapons, so that cycling has a second weapon to switch to.
		armory.weapons = new[] { new Armory.Weapon { weaponObject = new GameObject() }, new Armory.Weapon { weaponObject = new GameObject() } };
		armory.gameObject.active = true;
		Engine.Frame();
		return hud;
	}

	[Fact]
	public void MissionShowsItsBriefScoresFromItsStartAndLoadsTheNext()
	{
		// Three heads are stored before the mission, yet the completion text expects HEADS 1,
		// counting only the head picked up after the start.
		PlayerPrefs.SetInt("heads", 3);
		PlayerPrefs.SetInt("difficulty", (int)Player.Difficulty.Hard);
		HUDController hud = Scene();
		MissionController mc = MissionController.Instance;
		Player player = Player.Instance;
		Assert.Equal("NURSERY", hud.missionBriefLabel.text);
		Assert.True(hud.missionBriefRoot.active);
		Tap(hud, "DismissMissionBrief");
		Assert.False(hud.missionBriefRoot.active);

		player.Stats.OnDamage(40, Vector3.forward, WeaponType.Ballistic);
		player.AddHealthKit(1);
		player.UseKit(VitalityKitType.Health);
		player.AddArmorKit(1);
		player.UseKit(VitalityKitType.Armor);
		// Using a health kit and an armor kit leaves the tally at the 40 taken, and with no
		// starting armor the vitality bonus stays 0.
		Assert.Equal(40, mc.TotalDamageTaken);
		Assert.Equal(0, mc.PointsVitalityBonus);

		player.SendMessage("PickupHead");
		mc.Points += 100;
		player.AddStimKit(1);
		player.UseKit(VitalityKitType.Stim);
		mc.Points += 50;
		mc.CompletedMission("level2", false);
		// 150 points are added in all, with a stim kit used between the two additions, yet POINTS
		// 100 is expected; Hard difficulty gives DIFFICULTY BONUS 20.
		Assert.Contains("HEADS 1\nPOINTS 100\nVITALITY BONUS 0\nDIFFICULTY BONUS 20", hud.missionCompletedLabel.text);
		Tap(hud, "DismissMissionCompleted");
		Engine.Frame();
		Assert.Equal("level2", Application.loadedLevelName);
	}

	[Fact]
	public void ArmorCountsAsTheHealthItShields()
	{
		Scene(50, 0.5f);
		MissionController mc = MissionController.Instance;
		Player player = Player.Instance;
		Assert.Equal(0, mc.TotalDamageTaken);
		player.Stats.OnDamage(40, Vector3.forward, WeaponType.Ballistic);
		player.AddArmorKit(1);
		player.UseKit(VitalityKitType.Armor);
		Assert.Equal(40, mc.TotalDamageTaken);
		// Same 40 damage as above, but with 50 armor at half absorption the bonus is expected to
		// be 600.
		Assert.Equal(600, mc.PointsVitalityBonus);
	}

	[Fact]
	public void MissionEndsGoToTheMenuOrThroughTheLevelPack()
	{
		HUDController hud = Scene();
		MissionController.Instance.FailMission();
		Assert.True(hud.missionFailRoot.active);
		Tap(hud, "DismissMissionFail");
		Engine.Frame();
		Assert.Equal("menu", Application.loadedLevelName);

		hud = Scene();
		// Points the first asset at the test assembly as a local file URI, so the level-pack load
		// with true reads from disk.
		AssetBundleManager.Instance.assets[0].url = new Uri(typeof(MissionTests).Assembly.Location).AbsoluteUri;
		MissionController.Instance.CompletedMission("level3", true);
		Tap(hud, "DismissMissionCompleted");
		// Waits up to 300 frames of 10 ms each, about three seconds, for the level-pack load to
		// finish.
		for (int frame = 0; frame < 300 && Application.loadedLevelName != "level3"; frame++)
		{
			System.Threading.Thread.Sleep(10);
			Engine.Frame();
		}
		Assert.Equal("level3", Application.loadedLevelName);
	}

	[Fact]
	public void HudSplatsPausesAndCyclesWeapons()
	{
		HUDController hud = Scene();
		hud.Splat("NEXT WAVE", 2f);
		Engine.Run(1.9f);
		Assert.True(hud.splatLabel.gameObject.active);
		// A two-second splat is still up at 1.9 s and gone by 2.1 s; passing true keeps "DEAD" up
		// after five seconds.
		Engine.Run(0.2f);
		Assert.False(hud.splatLabel.gameObject.active);
		hud.Splat("DEAD", 2f, true);
		Engine.Run(5f);
		Assert.True(hud.splatLabel.gameObject.active);

		Tap(hud, "", typeof(ButtonPause));
		float time = Time.time;
		Engine.Run(1f);
		// Time.time standing still for a second of frames shows that pause froze time.
		Assert.True(Time.time == time && hud.pauseRoot.active);
		Tap(hud, "DismissPause");
		Engine.Run(1f);
		Assert.True(Time.time > time && !hud.pauseRoot.active);

		Armory.Weapon[] weapons = Player.Instance.GetComponent<Armory>().weapons;
		Tap(hud, "", typeof(ButtonCycleWeapon));
		Assert.True(weapons[1].weaponObject.active && !weapons[0].weaponObject.active);
	}

	/// <summary>
	/// Returns the new switch, the only node of a new circuit, and passes the circuit out for
	/// checking IsOn.
	/// </summary>
	static T KeypadSwitch<T>(out Circuit circuit) where T : Switch
	{
		circuit = Make<Circuit>();
		circuit.nodes.Add(Make<T>(typeof(BoxCollider)));
		return (T)circuit.nodes[0];
	}

	static void Enter(KeypadController keypad, string keys)
	{
		foreach (char key in keys)
			keypad.PressKey(key.ToString());
		keypad.PressKey(KeypadController.KEY_ENTER);
	}

	[Fact]
	public void NurseryKeypadTakesTheSignsCode()
	{
		HUDController hud = Scene();
		Collider player = Player.Instance.collider;
		Circuit circuit;
		NurseryKeypad keypad = KeypadSwitch<NurseryKeypad>(out circuit);
		keypad.digits = new[] { Active<DigitSign>(), Active<DigitSign>(), Active<DigitSign>() };
		keypad.gameObject.active = circuit.gameObject.active = true;
		Engine.Frame();
		string code = string.Concat(keypad.digits[0].Digit, keypad.digits[1].Digit, keypad.digits[2].Digit);

		Stand(keypad, player, true);
		Assert.True(hud.keypadRoot.active);
		// Picks a code sure to differ from the signs: "001" when they read "000", otherwise "000".
		Enter(hud.keypad, code == "000" ? "001" : "000");
		Assert.False(circuit.IsOn);
		hud.keypad.PressKey(KeypadController.KEY_RESET);
		Stand(keypad, player, true);
		// After a reset, standing in the trigger again does not reopen the keypad until the player
		// has left it.
		Assert.False(hud.keypadRoot.active);
		keypad.SendMessage("OnTriggerExit", player);
		Stand(keypad, player, true);
		Enter(hud.keypad, code);
		Assert.True(circuit.IsOn && !hud.keypadRoot.active);
	}

	[Fact]
	public void HqKeypadOpensTheHeadquartersForGood()
	{
		HUDController hud = Scene();
		Circuit circuit;
		HQKeypad keypad = KeypadSwitch<HQKeypad>(out circuit);
		keypad.codeHQ = Active<CodeHQ>();
		keypad.gameObject.active = circuit.gameObject.active = true;
		Engine.Frame();
		Stand(keypad, Player.Instance.collider, true);
		// The HQ code is shown with commas, which are removed before entry.
		Enter(hud.keypad, keypad.codeHQ.Code.Replace(",", ""));
		Assert.True(circuit.IsOn);
		Assert.Equal("HQ ACCESS ELEVATED", hud.splatLabel.text);

		Engine.Reset();
		Managers();
		HQKeypad later = Active<HQKeypad>(typeof(BoxCollider));
		Engine.Frame();
		// After an engine reset, a new HQ keypad deactivates itself on its first frame, so the
		// opening outlived the reset.
		Assert.False(later.gameObject.active);
	}

	[Fact]
	public void PlayHavenHandlersRequestTheirPlacements()
	{
		Scene();
		GameObject[] handlers = { Inactive("death", typeof(PlayHavenDeathHandler)), Inactive("killed", typeof(PlayHavenEnemyKilledHandler)),
			Inactive("finished", typeof(PlayHavenLevelFinishedHandler)), Inactive("trigger", typeof(BoxCollider), typeof(PlayHavenContentRequester), typeof(PlayHavenPlacementRequest)) };
		foreach (GameObject go in handlers)
		{
			// Each of the four objects must yield a PlayHavenContentRequester here, and its
			// placement is named after the object so the log can be matched.
			go.GetComponent<PlayHavenContentRequester>().placement = go.name;
			go.active = true;
		}
		Engine.Frame();
		string log = Logged(() =>
		{
			// 500 damage kills the player and so drives the death handler; each of the other
			// handlers is sent its own message.
			Player.Instance.Stats.OnDamage(500, Vector3.forward, WeaponType.Ballistic);
			handlers[1].SendMessage("Killed");
			handlers[2].SendMessage("LevelFinished");
			handlers[3].SendMessage("OnTriggerEnter", Player.Instance.collider);
		});
		foreach (GameObject go in handlers)
			Assert.Contains("placement '" + go.name + "'", log);
	}
}
