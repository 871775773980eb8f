/*
 * Drives circuits, switches and rooms by building small scenes by hand and sending them the
 * trigger messages the physics engine would send. Make leaves each new object inactive so its
 * fields can be wired before its start-up code runs, and Active also switches it on. Stand plays a
 * player standing on a switch long enough to throw it. Player and Sound give a tagged collider and
 * a short clip. The room tests use Listener to see which room messages arrive, and in what order.
 */
using System;
using UnityEngine;
using Xunit;

public class CircuitTests : SceneTest
{
	/// <summary>
	/// T is added last, after the given component types, on a new inactive object named after T.
	/// The caller must activate it before its start-up code runs.
	/// </summary>
	internal static T Make<T>(params Type[] types) where T : Component
	{
		return Inactive(typeof(T).Name, types).AddComponent<T>();
	}

	internal static T Active<T>(params Type[] types) where T : Component
	{
		T component = Make<T>(types);
		component.gameObject.active = true;
		return component;
	}

	/// <summary>
	/// One enter, then 70 frame steps each followed by a stay message, then an exit unless stay is
	/// set. The switches in these tests take this as one full press.
	/// </summary>
	internal static void Stand(Switch s, Collider player, bool stay = false)
	{
		s.SendMessage("OnTriggerEnter", player);
		for (int frame = 0; frame < 70; frame++)
		{
			Engine.Frame();
			s.SendMessage("OnTriggerStay", player);
		}
		if (!stay)
			s.SendMessage("OnTriggerExit", player);
	}

	/// <summary>
	/// Tagged Player so the switches and rooms under test react to it.
	/// </summary>
	static Collider Player()
	{
		Collider player = Active<CapsuleCollider>();
		player.tag = "Player";
		return player;
	}

	/// <summary>
	/// The 0.5-second clip lets a one-shot sound finish within the one-second run, so isPlaying can
	/// tell a one-shot sound from a looping one.
	/// </summary>
	static AudioSource Sound()
	{
		AudioSource sound = Active<AudioSource>();
		sound.clip = new AudioClip { length = 0.5f };
		return sound;
	}

	[Fact]
	public void SwitchTogglesItsCircuitAndNodes()
	{
		Collider player = Player();
		// Only the placement name matters here; the log of the first throw is searched for it.
		Active<PlayHavenSwitchHandler>().GetComponent<PlayHavenContentRequester>().placement = "switch_off";
		Circuit circuit = Make<Circuit>();
		// The circuit starts on, so the first Stand turns it off and the second turns it back on.
		circuit.startActive = true;
		Switch lever = Active<Switch>(typeof(BoxCollider), typeof(BounceAndRotate));
		BounceAndRotate bounce = lever.GetComponent<BounceAndRotate>();
		Forcefield field = Make<Forcefield>(typeof(BoxCollider), typeof(Renderer), typeof(Light));
		field.onAudioSource = Sound();
		field.onAudioSource.loop = true;
		field.powerOnAudioSource = Sound();
		// The platform is the MovingPlatform found on the enabler's object. It starts disabled,
		// and its destination is 4 to the right.
		MovingPlatform platform = Make<MovingPlatformSwitchEnabler>(typeof(BoxCollider)).GetComponent<MovingPlatform>();
		platform.destination = new GameObject().transform;
		platform.destination.position = new Vector3(4, 0, 0);
		platform.enabled = false;
		circuit.nodes.Add(lever);
		circuit.nodes.Add(field);
		circuit.otherNodes.Add(platform.gameObject);
		// These go active together only after every node is added, so the circuit starts with all
		// of them registered.
		field.gameObject.active = platform.gameObject.active = circuit.gameObject.active = true;
		Engine.Frame();
		// Thrown off, the field is still fading right after: its collider is on and its light sits
		// between 0 and 1. After 0.8 seconds everything is off and the tint alpha is 0.
		Assert.Contains("placement 'switch_off'", MissionTests.Logged(() => Stand(lever, player)));
		Assert.False(circuit.IsOn || bounce.enabled);
		Assert.True(field.collider.enabled && field.light.intensity > 0 && field.light.intensity < 1);
		float x = platform.transform.position.x;
		// With the circuit off the platform moves, and a player who has entered it rides along.
		// The player's x therefore matches the platform's travel to three places.
		platform.SendMessage("OnTriggerEnter", player);
		Engine.Run(0.8f);
		Assert.True(x > 0 && player.transform.position.x > 0.1f);
		Assert.Equal(platform.transform.position.x - x, player.transform.position.x, 3);
		Assert.False(field.collider.enabled || field.renderer.enabled || field.light.enabled);
		Assert.Equal(0, field.renderer.material.GetColor("_TintColor").a);

		// Thrown again, the circuit is on, the switch bounces and the platform stops. The field
		// plays its power-on sound first, and a second later plays its looping on sound at full
		// light.
		Stand(lever, player);
		Assert.True(circuit.IsOn && bounce.enabled && !platform.enabled);
		Assert.True(field.collider.enabled && field.powerOnAudioSource.isPlaying && !field.onAudioSource.isPlaying);
		Engine.Run(1f);
		Assert.True(field.onAudioSource.isPlaying && field.light.intensity == 1);
	}

	[Fact]
	public void SwitchGroupPowersItsCircuitWhenAllItsSwitchesAreOn()
	{
		Collider player = Player();
		Circuit circuit = Make<Circuit>();
		SwitchGroup group = Make<SwitchGroup>();
		// Only the first switch has a light, so its colour can be read after unpairing.
		Switch[] switches = { Active<Switch>(typeof(BoxCollider), typeof(Light)), Active<Switch>(typeof(BoxCollider)) };
		switches[0].stateOff = Color.red;
		foreach (Switch s in switches)
			s.transform.parent = group.transform;
		Device device = Active<Device>(typeof(Light));
		device.stateOn = Color.blue;
		circuit.nodes.Add(group);
		circuit.nodes.Add(device);
		group.gameObject.active = circuit.gameObject.active = true;
		Engine.Frame();
		// One switch on is not enough; the circuit comes on only once both of the group's switches
		// are on.
		Stand(switches[0], player);
		Assert.False(circuit.IsOn);
		Stand(switches[1], player);
		Assert.True(circuit.IsOn && device.light.color == Color.blue);

		// Unpaired, the group's switches no longer follow the circuit.
		group.PairNode(circuit, false);
		circuit.Toggle();
		Assert.Equal(Color.red, switches[0].light.color);
	}

	/// <summary>
	/// Each room message is appended to heard, so a test can check both which messages came and
	/// their order.
	/// </summary>
	class Listener : MonoBehaviour
	{
		public string heard = "";
		void OnPlayerEnteredRoom() { heard += "entered "; }
		void OnPlayerExitedRoom() { heard += "exited "; }
		void OnRoomCleared() { heard += "cleared "; }
		void OnSignal() { heard += "signal "; }
	}

	/// <summary>
	/// Builds an inactive room whose RoomLinks forwards to one active Listener, plus count inactive
	/// enemies that must be destroyed. The caller links the enemies and activates everything.
	/// </summary>
	static Room NewRoom(out Listener listener, out RoomObject[] enemies, int count)
	{
		listener = Active<Listener>();
		Room room = Make<Room>();
		room.GetComponent<RoomLinks>().listeners = new[] { new RoomLinks.Listener { listener = listener.gameObject } };
		enemies = new RoomObject[count];
		for (int i = 0; i < count; i++)
		{
			enemies[i] = Make<RoomObject>(typeof(CapsuleCollider));
			enemies[i].mustBeDestroyed = true;
		}
		return room;
	}

	[Fact]
	public void RoomOfSegmentsCountsThePlayerAndIsClearedOnce()
	{
		Collider player = Player();
		Active<PlayHavenRoomClearedHandler>().GetComponent<PlayHavenContentRequester>().placement = "room_cleared";
		Listener listener;
		RoomObject[] enemies;
		Room room = NewRoom(out listener, out enemies, 3);
		room.disableOnExitIfCleared = true;
		room.segments.Add(Active<RoomSegment>());
		room.segments.Add(Active<RoomSegment>());
		foreach (RoomObject enemy in enemies)
		{
			enemy.room = room;
			room.roomObjects.Add(enemy);
		}
		// The third enemy counts only when destroyed. The first two count as soon as they are
		// deactivated, as the later cleared message shows.
		enemies[2].whenToNotifyDestroy = RoomObject.WhenToNotifyDestroyed.Destroy;
		room.gameObject.active = true;
		foreach (RoomObject enemy in enemies)
			enemy.gameObject.active = true;
		Engine.Frame();

		// Leaving one segment while still inside the other, or an enemy leaving, does not count as
		// leaving the room, so only one entered is heard.
		room.segments[0].SendMessage("OnTriggerEnter", player);
		room.segments[1].SendMessage("OnTriggerEnter", player);
		room.segments[0].SendMessage("OnTriggerExit", player);
		room.segments[0].SendMessage("OnTriggerExit", enemies[0].collider);
		enemies[0].gameObject.active = enemies[1].gameObject.active = false;
		Assert.Equal("entered ", listener.heard);
		// The room clears when the last enemy is destroyed, before the exits. Then exited comes
		// once, and disableOnExitIfCleared turns off every collider of the room.
		string log = MissionTests.Logged(() =>
		{
			UnityEngine.Object.Destroy(enemies[2].gameObject);
			Engine.Frame();
			room.segments[1].SendMessage("OnTriggerExit", player);
			room.SendMessage("OnTriggerExit", player);
		});
		Assert.Equal("entered cleared exited ", listener.heard);
		Assert.Contains("placement 'room_cleared'", log);
		Assert.False(room.collider.enabled || room.segments[0].collider.enabled || room.segments[1].collider.enabled);
	}

	[Fact]
	public void RoomObjectFindsItsRoomAndLeavingClearsIt()
	{
		Listener listener;
		RoomObject[] enemies;
		Room room = NewRoom(out listener, out enemies, 1);
		// The enemy is never linked to the room here; the assert after one frame shows that it
		// found the room itself.
		room.Reset();
		SendSignalOnStart signal = Make<SendSignalOnStart>();
		signal.room = room;
		signal.message = "OnSignal";
		// The signal object sends OnSignal at start, so signal is heard before entered.
		room.gameObject.active = enemies[0].gameObject.active = signal.gameObject.active = true;
		Engine.Frame();
		Assert.Equal(room, enemies[0].room);
		room.SendMessage("OnTriggerEnter", Player());
		// The only enemy leaving the trigger clears the room without being destroyed.
		room.SendMessage("OnTriggerExit", enemies[0].collider);
		Assert.Equal("signal entered cleared ", listener.heard);
	}
}
