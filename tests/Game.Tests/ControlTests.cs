/*
 * Tests input and trigger behaviours by faking touches and trigger messages and watching a
 * Recorder that logs the Down and Up signals it gets. New and Activate are shared with the other
 * test classes: New builds an inactive object through CircuitTests.Make, and Activate switches
 * objects on. Signal wires a SignalSender to the recorder. Pad places a 100-pixel thumbpad, and
 * Finger makes a touch at a fraction of the screen width and a fifth of its height.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ControlTests : SceneTest
{
	/// <summary>Keeps the signals it gets.</summary>
	public class Recorder : MonoBehaviour
	{
		public List<string> got = new List<string>();
		void Down() { got.Add("down"); }
		void Up() { got.Add("up"); }
	}

	/// <summary>
	/// Each test gets a fresh recorder, because xUnit builds a new class instance for every test.
	/// </summary>
	readonly Recorder rec;

	public ControlTests()
	{
		rec = new GameObject("listener").AddComponent<Recorder>();
	}

	/// <summary>An inactive object named after T, with the other components and T.</summary>
	internal static T New<T>(params Type[] others) where T : Component
	{
		return CircuitTests.Make<T>(others);
	}

	internal static void Activate(params Component[] components)
	{
		foreach (Component c in components)
			c.gameObject.active = true;
	}

	/// <summary>
	/// A single receiver, the recorder, gets action after delay seconds; the delay is zero by
	/// default.
	/// </summary>
	SignalSender Signal(string action, float delay = 0)
	{
		return new SignalSender { receivers = new[] { new ReceiverItem { receiver = rec.gameObject, action = action, delay = delay } } };
	}

	/// <summary>A thumbpad of 100 pixels centred at x of the screen's width, a fifth up.</summary>
	static Joystick Pad(float x)
	{
		Joystick pad = New<Joystick>();
		pad.transform.position = new Vector3(x, 0.2f, 0);
		pad.guiTexture.pixelInset = new Rect(-50, -50, 100, 100);
		Activate(pad);
		return pad;
	}

	/// <summary>
	/// x is a fraction of the screen width, so x 0.2 lands on a pad made by Pad(0.2f). y is fixed
	/// at a fifth of the height, matching Pad, and tapCount 1 makes each touch a single tap.
	/// </summary>
	static Touch Finger(int id, float x, TouchPhase phase)
	{
		return new Touch { fingerId = id, position = new Vector2(x * Screen.width, 0.2f * Screen.height), phase = phase, tapCount = 1 };
	}

	[Fact]
	public void MovePadMovesThePlayerAndFirePadSignalsOncePerTap()
	{
		// Finger 2 touches this pad at 0.8; it is never given to the player.
		Pad(0.8f);
		Joystick move = Pad(0.2f);
		PlayerMoveController player = New<PlayerMoveController>();
		player.moveJoystick = move;
		TriggerOnMouseOrJoystick fire = New<TriggerOnMouseOrJoystick>();
		fire.mouseDownSignals = Signal("Down");
		fire.mouseUpSignals = Signal("Up");
		Activate(player, fire);
		Engine.Frame();
		// Clearing drops any signal sent during start-up, so the lists below start empty.
		rec.got.Clear();

		// The move finger 40 pixels right of its pad's centre: 0.8 of the way.
		float right = 0.2f + 40f / Screen.width;
		// Both fingers begin in the same frame. The fire finger sends down once, and holding it
		// stationary for a second sends nothing more.
		Engine.Touches = new[] { Finger(1, right, TouchPhase.Began), Finger(2, 0.8f, TouchPhase.Began) };
		Engine.Frame();
		Engine.Touches = new[] { Finger(1, right, TouchPhase.Moved), Finger(2, 0.8f, TouchPhase.Stationary) };
		Engine.Run(1);
		Assert.Equal(new[] { "down" }, rec.got);
		// About a second at 0.8 of the motor's 5 a second, straight right.
		Assert.InRange(player.transform.position.x, 3.8f, 4.2f);
		Assert.Equal(0f, player.transform.position.z);

		// Ending the fire touch gives two ups within the two frames run. With no move finger left,
		// the player stays where it was.
		Engine.Touches = new[] { Finger(2, 0.8f, TouchPhase.Ended) };
		Engine.Run(2 / 30f);
		Assert.Equal(new[] { "down", "up", "up" }, rec.got);
		Assert.InRange(player.transform.position.x, 3.8f, 4.2f);

		// For velocity (3, 2, -3) the speed is sqrt(3·3 + 3·3) = sqrt(18), about 4.243, so y is
		// left out; the angle is expected to be 135 degrees.
		MoveAnimation run = new MoveAnimation { velocity = new Vector3(3, 2, -3) };
		run.Init();
		Assert.Equal(Mathf.Sqrt(18), run.speed, 4);
		Assert.Equal(135f, run.angle, 3);
	}

	[Fact]
	public void EnterTriggersSwitchBehavioursOnceAndDeactivateThePlayerLater()
	{
		Collider player = New<CapsuleCollider>(), lamp = New<BoxCollider>(typeof(Light));
		player.tag = "Player";
		GameObject gun = new GameObject("gun");
		gun.transform.parent = player.transform;
		lamp.light.enabled = false;
		// a turns the lamp's light on. b is listed as a's sibling, so a single player entry turns
		// off both triggers' colliders.
		TriggerBehaviourEnabler a = New<TriggerBehaviourEnabler>(), b = New<TriggerBehaviourEnabler>();
		a.behaviours = new Behaviour[] { lamp.light };
		a.siblings = new[] { b };
		TriggerDeactivateCollider pit = New<TriggerDeactivateCollider>();
		Activate(player, lamp, a, b, pit);

		a.SendMessage("OnTriggerEnter", player);
		Assert.True(lamp.light.enabled);
		Assert.False(a.collider.enabled || b.collider.enabled);

		// The pit ignores the untagged lamp. The player is still active at 0.4 seconds and is off
		// by 0.6, along with its gun child.
		pit.SendMessage("OnTriggerEnter", lamp);
		pit.SendMessage("OnTriggerEnter", player);
		Engine.Run(0.4f);
		Assert.True(player.gameObject.active);
		Engine.Run(0.2f);
		Assert.False(player.gameObject.active || gun.active);
		Assert.True(lamp.gameObject.active);
	}

	[Fact]
	public void SignalTriggerFiltersByPlayerOrListedTagsOnEnterAndExit()
	{
		Collider crate = New<BoxCollider>(), player = New<BoxCollider>(), rock = New<BoxCollider>();
		crate.tag = "Crate";
		player.tag = "Player";
		TriggerSignalSender zone = New<TriggerSignalSender>();
		// The crate's tag is listed and the rock's is not; the player passes because
		// triggerOnPlayer starts on.
		zone.otherTriggerTags = new[] { "Crate" };
		zone.signals = Signal("Down");
		zone.exitSignals = Signal("Up", 0.5f);
		Activate(crate, player, rock, zone);

		zone.SendMessage("OnTriggerEnter", player);
		zone.SendMessage("OnTriggerEnter", rock);
		// The crate's exit sends Up only after its 0.5-second delay, so Up appears after the
		// 0.6-second run and not before.
		zone.SendMessage("OnTriggerExit", crate);
		Assert.Equal(new[] { "down" }, rec.got);
		Engine.Run(0.6f);
		Assert.Equal(new[] { "down", "up" }, rec.got);

		// With triggerOnPlayer off the player is ignored, and only the listed crate sends Down.
		zone.triggerOnPlayer = false;
		zone.SendMessage("OnTriggerEnter", player);
		zone.SendMessage("OnTriggerEnter", crate);
		Assert.Equal(new[] { "down", "up", "down" }, rec.got);
	}

	[Fact]
	public void MessageTriggerSendsOnItsContactsUntilItsLivesAreUsed()
	{
		MessageTrigger zone = New<MessageTrigger>(typeof(SphereCollider));
		zone.listeners = new[] { rec.gameObject };
		zone.message = "Down";
		// Two lives: the stay, enter and exit messages give two sends in all, and the collider
		// goes off once both lives are used.
		zone.life = 2;
		zone.sendOnExit = true;
		Activate(zone);
		// On start the component makes its sphere collider a trigger.
		Assert.True(zone.collider.isTrigger);

		zone.SendMessage("OnTriggerStay", zone.collider);
		zone.SendMessage("OnTriggerEnter", zone.collider);
		Assert.True(zone.collider.enabled);
		zone.SendMessage("OnTriggerExit", zone.collider);
		Assert.Equal(2, rec.got.Count);
		Assert.False(zone.collider.enabled);
	}

	[Fact]
	public void SignalledDestroyDisableBlowUpAndCaveExplosionOnce()
	{
		GameObject crate = new GameObject("crate"), brick = new GameObject("brick"), bit = new GameObject("bit");
		Collider rock = New<BoxCollider>(typeof(Renderer));
		WallBlowUp wall = New<WallBlowUp>();
		brick.transform.parent = wall.transform;
		ObjectDestroyer destroyer = New<ObjectDestroyer>();
		destroyer.objectToDestroy = crate;
		ColliderDisabler disabler = destroyer.gameObject.AddComponent<ColliderDisabler>();
		disabler.colliderToDisable = rock;
		Renderer rubble = New<Renderer>();
		// bit starts off under the inactive debris object, and the cave is given only debris. bit
		// turning on therefore shows that the whole subtree is switched on.
		bit.transform.parent = Inactive("debris").transform;
		bit.active = rubble.enabled = false;
		WarehouseCaveExplosionController cave = New<WarehouseCaveExplosionController>();
		cave.objectsToShow = new[] { rubble };
		cave.objectsToHide = new[] { rock.renderer };
		cave.objectsToEnable = new[] { bit.transform.parent.gameObject };
		cave.objectsToDisable = new[] { crate };
		Activate(rock, wall, destroyer, rubble, cave);

		// BlowUp deactivates the wall and its brick child as well.
		wall.SendMessage("BlowUp");
		Assert.False(wall.gameObject.active || brick.active);

		cave.SendMessage("ExplodeCave");
		Assert.True(rubble.enabled && bit.active && !rock.renderer.enabled && !crate.active);
		// A second ExplodeCave does nothing: the rubble turned off by hand stays off.
		rubble.enabled = false;
		cave.SendMessage("ExplodeCave");
		Assert.False(rubble.enabled);

		// The frame step lets a deferred destroy finish before the crate is tested as gone.
		destroyer.SendMessage("DestroyObject");
		destroyer.SendMessage("DisableCollider");
		Engine.Frame();
		Assert.False(crate || rock.enabled);
	}

	[Fact]
	public void PlacementFollowsTargetPlacesButtonAndSwitchesConstructionCameraOff()
	{
		StickToTransformPosition follower = New<StickToTransformPosition>();
		follower.stickTo = new GameObject("target").transform;
		FuckingButtonPositionHackBullshit button = New<FuckingButtonPositionHackBullshit>();
		button.transform.parent = follower.stickTo;
		button.whereTheFuckToPutIt = new Vector3(5, 1, 0);
		ConstructionCamera builder = New<ConstructionCamera>();
		// Whatever height is set, the construction camera ends up switched off with its camera, at
		// y 0.
		builder.height = 10;
		Activate(follower, button, builder);

		follower.stickTo.position = new Vector3(1, 2, 3);
		Engine.Frame();
		Assert.Equal(new Vector3(1, 2, 3), follower.transform.position);
		Assert.Equal(new Vector3(5, 1, 0), button.transform.localPosition);
		Assert.False(builder.enabled || builder.camera.enabled);
		Assert.Equal(0f, builder.transform.position.y);
	}
}
