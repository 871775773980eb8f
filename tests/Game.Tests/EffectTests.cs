/*
 * Tests visual and audio effects through the same New and Activate helpers as ControlTests. Each
 * test steps simulated time and reads back texture offsets, colours, scales, sprite names and
 * playing states. Objects are built inactive, their fields are set, and then they are activated.
 * The expected values are worked from those fields and frames of 1/30 second; for example, the
 * alarm's 1.5-second delay is frame 45.
 */
using UnityEngine;
using Xunit;

public class EffectTests : SceneTest
{
	static T New<T>(params System.Type[] others) where T : Component
	{
		return ControlTests.New<T>(others);
	}

	static void Activate(params Component[] components)
	{
		ControlTests.Activate(components);
	}

	[Fact]
	public void TextureScrollQuarterStepsAndRandomScale()
	{
		TextureOffsetRunner belt = New<TextureOffsetRunner>(typeof(Renderer));
		belt.direction = TextureOffsetRunner.Direction.Y;
		belt.speed = 0.5f;
		UVOffsetController screen = New<UVOffsetController>(typeof(Renderer));
		// Equal minimum and maximum make the screen step exactly every 0.5 seconds.
		screen.minUpdateRate = screen.maxUpdateRate = 0.5f;
		RandomScaler rock = New<RandomScaler>();
		rock.minScale = 2;
		rock.maxScale = 3;
		// Not uniform, so each axis is drawn separately between 2 and 3 and x and y differ.
		rock.uniform = false;
		Activate(belt, screen, rock);

		Vector3 scale = rock.transform.localScale;
		foreach (float axis in new[] { scale.x, scale.y, scale.z })
			Assert.InRange(axis, 2, 3);
		Assert.NotEqual(scale.x, scale.y);

		// 0.55 seconds is past the first step, and one more 0.5-second run must then move the
		// offset to the following quarter.
		Engine.Run(0.55f);
		Vector2 first = screen.renderer.material.mainTextureOffset;
		Engine.Run(0.5f);
		// The quarters in turn: (0,0), (0.5,0), (0,0.5), (0.5,0.5), then (0,0) again.
		int next = ((first.x > 0 ? 1 : 0) + (first.y > 0 ? 2 : 0) + 1) % 4;
		Assert.Equal(new Vector2(next % 2 * 0.5f, next / 2 * 0.5f), screen.renderer.material.mainTextureOffset);

		// These 43 frames bring the total to 2.5 seconds. At 0.5 a second that is 1.25 turns, and
		// the offset shows the 0.25 left past the whole turn.
		Engine.Run(43 / 30f);
		// 2.5 seconds at half a turn a second.
		Assert.Equal(0.25f, belt.renderer.material.mainTextureOffset.y, 4);
	}

	[Fact]
	public void TweensBlendPanelAlphaAndRestartColourOnEnable()
	{
		// to is 1 and the panel alpha starts at 0, so after half a second the child sprite's alpha
		// is 0.5.
		TweenPanelAlpha fade = New<TweenPanelAlpha>(typeof(UIPanelAlpha));
		fade.uiPanelAlpha = fade.GetComponent<UIPanelAlpha>();
		fade.to = 1;
		TweenColorAutoReset flash = New<TweenColorAutoReset>(typeof(UISprite));
		flash.transform.parent = fade.transform;
		// From red, green reaches 0.5 at the half-second mark, the same point the alpha fade
		// reaches.
		flash.from = Color.red;
		UISprite label = flash.GetComponent<UISprite>();
		Activate(fade, flash);
		Assert.Equal(0f, fade.uiPanelAlpha.alpha);

		Engine.Run(0.5f);
		Assert.Equal(0.5f, label.color.a, 3);
		Assert.Equal(0.5f, label.color.g, 3);

		// Turning the tween off and on restarts the colour from red. One frame of a one-second
		// tween then gives green 1/30.
		flash.enabled = false;
		flash.enabled = true;
		Engine.Frame();
		Assert.Equal(1 / 30f, label.color.g, 3);
	}

	[Fact]
	public void MultiStateButtonSwitchesSpriteByStateKeepingItsScale()
	{
		UISprite icon = New<UISprite>();
		UIMultiStateButton button = New<UIMultiStateButton>();
		icon.transform.parent = button.transform;
		icon.transform.localScale = new Vector3(2, 2, 1);
		// States count from 0: state 0 shows "on" and state 1 shows "off". SetState(2) has no
		// sprite and leaves the state at 1.
		button.spriteNames = new[] { "on", "off" };
		Activate(icon, button);
		Assert.Equal("on", icon.spriteName);

		button.SetState(1);
		button.SetState(2);
		Assert.Equal(1, button.GetState());
		Assert.Equal("off", icon.spriteName);
		// The icon's 2×2 scale survives the sprite change.
		Assert.Equal(new Vector3(2, 2, 1), icon.transform.localScale);

		UISprite other = New<UISprite>();
		UIMultiStateButton second = New<UIMultiStateButton>();
		other.transform.parent = second.transform;
		second.spriteNames = button.spriteNames;
		// With defaultState 1, a new button starts on "off".
		second.defaultState = 1;
		Activate(other, second);
		Assert.Equal("off", other.spriteName);
	}

	[Fact]
	public void ForceFieldGrowsShownAndShrinksHidden()
	{
		PersonalForceFieldController field = New<PersonalForceFieldController>(typeof(Renderer));
		field.renderers = new[] { field.renderer };
		field.renderer.enabled = false;
		// Growing from nothing to the set scale of 3 takes activationSpeed, 0.5 seconds. After 0.2
		// seconds the scale is 3 × 0.2 / 0.5 = 1.2, and by 0.7 seconds it is full.
		field.activationSpeed = 0.5f;
		field.transform.localScale = new Vector3(3, 3, 3);
		Activate(field);

		field.SendMessage("ActivateInvincibility");
		Assert.True(field.renderer.enabled);
		Engine.Run(0.2f);
		Assert.Equal(1.2f, field.transform.localScale.x, 3);
		Engine.Run(0.5f);
		Assert.Equal(3f, field.transform.localScale.z, 3);

		// The renderer is hidden at once, and the scale shrinks to zero within 1.1 seconds.
		field.SendMessage("DeactivateInvincibility");
		Assert.False(field.renderer.enabled);
		Engine.Run(1.1f);
		Assert.Equal(Vector3.zero, field.transform.localScale);
	}

	[Fact]
	public void SoundsPlayAtRandomIntervalsUntilDisabledAndAfterTheirDelay()
	{
		RandomAudioPlayer hum = New<RandomAudioPlayer>();
		hum.initialDelay = 2;
		hum.minDelay = 1;
		hum.maxDelay = 3;
		hum.maxPitch = 1.2f;
		hum.audio.clip = new AudioClip { length = 0.1f };
		PlayAudioDelayed alarm = New<PlayAudioDelayed>();
		alarm.delay = 1.5f;
		alarm.playOnAwake = true;
		// The 60-second clip keeps the alarm sounding through all 350 frames, so isPlaying turns
		// true exactly at frame 45 and stays true.
		alarm.audio.clip = new AudioClip { length = 60 };
		Activate(hum, alarm);

		// last stays 0 until the first play, so the first gap is measured from the start.
		int plays = 0;
		float last = 0;
		for (int frame = 1; frame <= 350; frame++)
		{
			bool was = hum.audio.isPlaying;
			Engine.Frame();
			Assert.Equal(frame >= 45, alarm.audio.isPlaying);
			if (hum.audio.isPlaying && !was)
			{
				// The first after 1 to 4 seconds, then every 1 to 3.
				Assert.InRange(Time.time - last, plays == 0 ? 1 : 0.95f, plays == 0 ? 4.05f : 3.05f);
				Assert.InRange(hum.audio.pitch, 1, 1.2f);
				plays++;
				last = Time.time;
			}
			// The player is disabled from frame 250, about 8.33 seconds, so no play may start
			// after that; the final check allows for this.
			hum.enabled = frame < 250;
		}
		Assert.InRange(plays, 2, 8);
		Assert.True(last < 8.4f);
	}

	[Fact]
	public void VisibilitySwitchesBehavioursByModeThroughTheRelay()
	{
		// audio uses the default mode and simply follows visibility. The camera comes on once and
		// then stays off. The light starts on because disableOnStart is false, and is only ever
		// turned off. The animation stays on once shown.
		BehaviourWhenRenderEnabler robot = New<BehaviourWhenRenderEnabler>(typeof(AudioSource), typeof(Light), typeof(Camera), typeof(Animation));
		robot.settings = new[]
		{
			new BehaviourWhenRenderEnabler.Setting { behaviour = robot.audio },
			new BehaviourWhenRenderEnabler.Setting { behaviour = robot.camera, mode = BehaviourWhenRenderEnabler.Mode.OnThenStayOff },
			new BehaviourWhenRenderEnabler.Setting { behaviour = robot.light, mode = BehaviourWhenRenderEnabler.Mode.TurnOffOnly, disableOnStart = false },
			new BehaviourWhenRenderEnabler.Setting { behaviour = robot.animation, mode = BehaviourWhenRenderEnabler.Mode.OnAndStayOn },
		};
		BehaviourWhenRenderEnabler eye = New<BehaviourWhenRenderEnabler>(typeof(Light));
		eye.settings = new[] { new BehaviourWhenRenderEnabler.Setting { behaviour = eye.light } };
		eye.transform.parent = robot.transform;
		VisibilityMessageRelay relay = New<VisibilityMessageRelay>(typeof(Renderer));
		relay.messageTarget = robot.gameObject;
		Activate(robot, eye, relay);
		Engine.Frame();
		// After start every listed behaviour is off except the light.
		Assert.False(robot.audio.enabled || robot.camera.enabled || robot.animation.enabled || !robot.light.enabled);

		// A plain relay reaches only robot and not the eye child. Broadcast below also reaches the
		// eye, while the camera and light stay off as their modes require.
		relay.SendMessage("OnBecameVisible");
		Assert.True(robot.audio.enabled && robot.camera.enabled && robot.light.enabled && robot.animation.enabled && !eye.light.enabled);
		relay.SendMessage("OnBecameInvisible");
		Assert.False(robot.audio.enabled || robot.camera.enabled || robot.light.enabled || !robot.animation.enabled);

		relay.messageType = VisibilityMessageRelay.Type.Broadcast;
		relay.SendMessage("OnBecameVisible");
		Assert.True(robot.audio.enabled && eye.light.enabled && !robot.camera.enabled && !robot.light.enabled);
	}
}
