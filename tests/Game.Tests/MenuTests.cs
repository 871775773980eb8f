/*
 * Tests the main menu, plus the bundle loading, boot and network code it leads into. Menu() builds
 * a tree of panels on one MenuController, each panel with a disabled show and hide tween and
 * buttons whose colliders start off. It then activates the tree and runs the title animation.
 * Tests press buttons through Press, advance time with Engine.Run or Until, and read labels,
 * tweens, colliders, saved preferences and the loaded level name. Local and Missing give a
 * reachable and an unreachable file address. Served gives an HTTP address whose single reply a
 * test can hold halfway.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The main menu, its options and services, on a menu built as the menu scene holds it.</summary>
public class MenuTests : SceneTest
{
	/// <summary>
	/// Set by Menu() before any button is created, because Button hands it to each button.
	/// </summary>
	MenuController mc;

	/// <summary>
	/// Creates a child named after T, with the extra components added first and T last, so T is
	/// added after the extras it may look up.
	/// </summary>
	static T Add<T>(GameObject parent, params Type[] more) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.parent = parent.transform;
		foreach (Type type in more.Append(typeof(T)))
			go.AddComponent(type);
		return go.GetComponent<T>();
	}

	/// <summary>
	/// Buttons start with their collider off, so Colliders can show which panel the menu has
	/// enabled. A button type declaring a public menuController field is handed mc by reflection.
	/// For other types GetField returns null and ?. skips the call.
	/// </summary>
	T Button<T>(GameObject parent) where T : Component
	{
		T button = Add<T>(parent, typeof(BoxCollider));
		button.collider.enabled = false;
		typeof(T).GetField("menuController")?.SetValue(button, mc);
		return button;
	}

	/// <summary>
	/// A disabled colour tween, returned as a one-element array for the show and hide fields. Tests
	/// read its enabled flag to see which panel the menu is showing.
	/// </summary>
	static Behaviour[] Tween(GameObject parent)
	{
		Behaviour tween = Add<TweenColorAutoReset>(parent);
		tween.enabled = false;
		return new[] { tween };
	}

	static GameObject Root(GameObject menu, out Behaviour[] show, out Behaviour[] hide)
	{
		GameObject root = Add<UIPanel>(menu).gameObject;
		show = Tween(root);
		hide = Tween(root);
		return root;
	}

	static UILabel Label(GameObject parent, string text = "")
	{
		UILabel label = Add<UILabel>(parent);
		label.text = text;
		return label;
	}

	static void Press(Component c)
	{
		c.SendMessage("OnPress", true);
		c.SendMessage("OnPress", false);
	}

	static T Find<T>(GameObject root) where T : Component { return root.GetComponentInChildren<T>(); }

	/// <summary>
	/// True when every collider below root is in the given state. A root with no colliders passes.
	/// </summary>
	static bool Colliders(GameObject root, bool on) { return root.GetComponentsInChildren<Collider>().All(c => c.enabled == on); }

	/// <summary>
	/// Points a named bundle at a test address before anything requests it.
	/// </summary>
	static void Bundle(string name, string url) { AssetBundleManager.Instance.FindAssetByName(name).url = url; }

	/// <summary>
	/// Steps up to 3000 frames, sleeping 2 ms after each so other threads can progress, and stops
	/// once done holds. The final assert fails the test on timeout.
	/// </summary>
	static void Until(Func<bool> done)
	{
		for (int i = 0; i < 3000 && !done(); i++, Thread.Sleep(2))
			Engine.Frame();
		Assert.True(done());
	}

	/// <summary>
	/// Captures what action writes to the console and restores the previous writer, for tests that
	/// check logged messages.
	/// </summary>
	static string Logged(Action action)
	{
		var console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		action();
		Console.SetOut(console);
		return log.ToString();
	}

	/// <summary>
	/// Local is the file URI of this test assembly, a file that exists. Missing adds a suffix,
	/// naming a file that does not exist.
	/// </summary>
	static readonly string Local = new Uri(typeof(MenuTests).Assembly.Location).AbsoluteUri, Missing = Local + ".missing";

	// A local address answering once `answer` is set.
	static string Served(ManualResetEventSlim answer)
	{
		// Port 0 lets the OS choose a free port, which is released at once for HttpListener to
		// claim.
		var tcp = new TcpListener(IPAddress.Loopback, 0);
		tcp.Start();
		string url = "http://localhost:" + ((IPEndPoint)tcp.LocalEndpoint).Port + "/";
		tcp.Stop();
		var http = new HttpListener();
		http.Prefixes.Add(url);
		http.Start();
		// Only the first request is handled.
		http.BeginGetContext(ar =>
		{
			// A body of two bytes: the first at once, the second once answered.
			var ctx = http.EndGetContext(ar);
			ctx.Response.ContentLength64 = 2;
			ctx.Response.OutputStream.Write(new byte[1], 0, 1);
			ctx.Response.OutputStream.Flush();
			// Blocks this callback, not the test thread, until the test sets answer. An event
			// created already set lets the whole reply go at once.
			answer.Wait();
			ctx.Response.OutputStream.Write(new byte[1], 0, 1);
			ctx.Response.Close();
		}, null);
		return url;
	}

	/// <summary>The boot managers and the menu scene, run through the title animation.</summary>
	void Menu()
	{
		Managers().AddComponent<QualityManager>();
		GameObject menu = Inactive("Menu", typeof(MenuController));
		mc = menu.GetComponent<MenuController>();
		mc.uiCamera = Add<UICamera>(menu);
		mc.uiCamera.enabled = false;
		mc.titleShowBehaviour = Tween(menu)[0];
		var main = mc.mainRoot = Root(menu, out mc.mainMenuShowBehaviours, out mc.mainMenuHideBehaviours);
		// The title tween is put first, so mainMenuShowBehaviours[1] is the main panel's own tween
		// that tests check.
		mc.mainMenuShowBehaviours = new[] { mc.titleShowBehaviour, mc.mainMenuShowBehaviours[0] };
		Button<ButtonPlay>(main).buttonLabel = Label(main);
		Button<ButtonArmory>(main);
		Button<ButtonOptions>(main);
		Button<ButtonHelp>(main);
		Button<ButtonFacebook>(main);
		Button<ButtonSupport>(main);
		Button<ButtonMoreGames>(main);
		mc.newGameRoot = Root(menu, out mc.newGameShowBehaviours, out mc.newGameHideBehaviours);
		mc.newGameGenerationLabel = Label(mc.newGameRoot, "GENERATION {0}");
		Button<ButtonNewGame>(mc.newGameRoot);

		mc.armoryRoot = Root(menu, out mc.armoryMenuShowBehaviours, out mc.armoryMenuHideBehaviours);
		Button<ButtonBack>(mc.armoryRoot);
		var store = mc.armoryStoreManager = Add<ArmoryStoreManager>(mc.armoryRoot);
		store.draggablePanel = Add<UIDraggablePanel>(store.gameObject);
		var item = Add<ArmoryStoreItem>(store.draggablePanel.gameObject);
		store.referenceItem = item.gameObject;
		item.titleLabel = item.descriptionLabel = item.buttonLabel = Label(item.gameObject);
		item.iconSprite = Add<UISprite>(item.gameObject);
		item.button = Add<UIButton>(item.gameObject, typeof(BoxCollider), typeof(ArmoryStoreButton));
		item.colliders = new[] { item.button.collider };

		var options = mc.optionsRoot = Root(menu, out mc.optionsMenuShowBehaviours, out mc.optionsMenuHideBehaviours);
		Button<ButtonBack>(options);
		mc.debugButton = Button<ButtonDebug>(options).gameObject;
		mc.leaderboardButton = Add<BoxCollider>(options).gameObject;
		// Two difficulty buttons share one value label, and the second steps backward.
		var difficulty = Button<ButtonDifficulty>(options).difficultyValueLabel = Label(options);
		var back = Button<ButtonDifficulty>(options);
		back.difficultyValueLabel = difficulty;
		back.direction = ButtonDifficulty.Direction.Backward;
		Button<ButtonGraphicsQuality>(options).valueLabel = Label(options);
		Button<CheckboxShowThumbpads>(options);
		var thumbpad = Add<JoystickSizer>(menu);
		// The reference thumbpad texture starts hidden, and the options tests watch it appear and
		// move.
		mc.joystickReferenceTexture = thumbpad.guiTexture;
		mc.joystickReferenceTexture.enabled = false;
		Add<SliderThumbpadPosition>(options).joystickSizer = thumbpad;

		mc.keypad = Add<KeypadController>(menu);
		mc.keypad.enabled = false;
		// One keypad button per digit plus enter and reset, found later by key name.
		foreach (string key in "0 1 2 3 4 5 6 7 8 9 enter reset".Split(' '))
		{
			var k = Add<ButtonKeypadKey>(mc.keypad.gameObject, typeof(BoxCollider));
			k.keypad = mc.keypad;
			k.key = key;
		}
		mc.keypadShowBehaviours = Tween(mc.keypad.gameObject);
		mc.keypadHideBehaviours = Tween(mc.keypad.gameObject);

		mc.playHavenRoot = Root(menu, out mc.playhavenShowBehaviours, out mc.playhavenHideBehaviours);
		mc.playHavenBackRoot = Button<ButtonBack>(menu).gameObject;
		Button<ButtonPlayHaven>(mc.playHavenRoot);
		mc.phTokenTextfield = Button<Textfield>(mc.playHavenRoot);
		mc.phTokenTextfield.labelWithText = mc.phTokenLabel = Label(mc.phTokenTextfield.gameObject);
		mc.phSecretTextfield = Button<Textfield>(mc.playHavenRoot);
		mc.phSecretTextfield.labelWithText = mc.phSecretLabel = Label(mc.phSecretTextfield.gameObject);

		mc.helpRoot = Root(menu, out mc.helpMenuShowBehaviours, out mc.helpMenuHideBehaviours);
		Button<ButtonBack>(mc.helpRoot);
		// The loading panel's hide tweens are not kept.
		mc.loadingRoot = Root(menu, out mc.loadingShowBehaviours, out _);
		mc.loadingLabel = Label(mc.loadingRoot);
		mc.loadingProgressLabel = Label(mc.loadingRoot);
		menu.active = true;
		// 3.9 seconds run the title animation through to the main menu.
		Engine.Run(3.9f);
	}

	void Open<T>() where T : Component
	{
		Press(Find<T>(mc.mainRoot));
		// 1.3 seconds let the hide and show tweens finish.
		Engine.Run(1.3f);
	}

	[Fact]
	public void LaunchShowsTheMainMenuAndAsksForARating()
	{
		var log = Logged(Menu);

		// After the title, the main tween, the UI camera and every main menu collider are expected
		// on, and launch must log a review prompt.
		Assert.True(mc.mainMenuShowBehaviours[1].enabled && mc.uiCamera.enabled && Colliders(mc.mainRoot, true));
		Assert.Contains("review prompt", log);
		// The == goes through Unity's overloaded operator, which counts a destroyed object as
		// null, so the debug button is expected to be destroyed here.
		Assert.True(mc.debugButton == null);
	}

	[Fact]
	public void OptionsHelpAndArmoryOpenAndBackReturnsToTheMainMenu()
	{
		Menu();
		foreach (GameObject root in new[] { mc.optionsRoot, mc.helpRoot, mc.armoryRoot })
		{
			// Each root is opened through its own main menu button. While it is open only its
			// colliders are on, and Back must bring the main menu back with the root's colliders
			// off again.
			if (root == mc.optionsRoot) Open<ButtonOptions>();
			else if (root == mc.helpRoot) Open<ButtonHelp>();
			else Open<ButtonArmory>();
			Assert.True(Find<TweenColor>(root).enabled && mc.uiCamera.enabled && Colliders(mc.mainRoot, false) && Colliders(root, true));

			Press(Find<ButtonBack>(root));
			Engine.Run(1.3f);
			Assert.True(mc.mainMenuShowBehaviours[1].enabled && mc.uiCamera.enabled && Colliders(mc.mainRoot, true) && Colliders(root, false));
		}
		// The armory is expected to list five products.
		Assert.Equal(5, mc.armoryRoot.GetComponentsInChildren<ArmoryStoreItem>().Length);
	}

	[Fact]
	public void PlayShowsTheIntroAndNewGameStartsTheSavedLevel()
	{
		// "menu" is played as the built-in "infiltration": no download.
		PlayerPrefs.SetString("progress", "menu");
		Menu();
		// Any bundle download fails the test, since the saved level needs none.
		AssetBundleManager.Instance.OnAssetLoadStarted += (asset, www) => Assert.Fail(asset.name);
		Assert.Equal("NEW GAME", Find<ButtonPlay>(mc.mainRoot).buttonLabel.text);

		Open<ButtonPlay>();
		// The GENERATION {0} template is expected to be filled with 1.
		Assert.Equal("GENERATION 1", mc.newGameGenerationLabel.text);
		Press(Find<ButtonNewGame>(mc.newGameRoot));
		Until(() => Application.loadedLevelName != "");

		Assert.Equal("infiltration", Application.loadedLevelName);
	}

	[Fact]
	public void ContinueDownloadsTheLevelPackThenLoadsTheSavedLevel()
	{
		var answer = new ManualResetEventSlim();
		// With xp, the intro turned off and a saved level, the play button reads CONTINUE and
		// leads straight to loading that level's bundle.
		PlayerPrefs.SetInt("xp", 10);
		PlayerPrefs.SetInt("showIntro", 0);
		PlayerPrefs.SetString("progress", "warehouse");
		Menu();
		Bundle("levelpack1", Served(answer));
		Assert.Equal("CONTINUE", Find<ButtonPlay>(mc.mainRoot).buttonLabel.text);

		Press(Find<ButtonPlay>(mc.mainRoot));
		// The served body declares 2 bytes and holds back the second, so progress stops at 1 of 2,
		// shown as 50.00%, until answer is set.
		Until(() => mc.loadingProgressLabel.text == "50.00%");
		Assert.Equal("DOWNLOADING", mc.loadingLabel.text);
		answer.Set();
		Until(() => Application.loadedLevelName != "");

		Assert.Equal("warehouse", Application.loadedLevelName);
	}

	[Fact]
	public void ContentManagerLoadsOneBundleAtATimeAndEachOnce()
	{
		Inactive("content", typeof(ContentManager)).active = true;
		Bundle("levelpack1", Local);
		Bundle("playhaven", Missing);
		string events = "";
		ContentManager.OnAssetLoadStarted += (asset, www) => events += asset.name + " started, ";
		ContentManager.OnAssetLoadFailed += (asset, e) => events += asset.name + " failed, ";
		ContentManager.OnAssetLoadCompleted += asset => events += asset.name + " done; ";

		// The first load starts, and a second request made while it runs is refused with false.
		// Loading levelpack1 again after it finished reports done without starting again, and the
		// missing bundle starts and then fails. The exact string fixes this order.
		ContentManager.Instance.Load("levelpack1");
		Assert.False(ContentManager.Instance.Load("playhaven"));
		Until(() => events.Contains("done"));
		ContentManager.Instance.Load("levelpack1");
		Engine.Frame();
		ContentManager.Instance.Load("playhaven");
		Until(() => events.Contains("playhaven failed"));
		Engine.Frame();

		Assert.Equal("levelpack1 started, levelpack1 done; levelpack1 done; playhaven started, playhaven failed, ", events);
	}

	[Fact]
	public void DifficultyCyclesBothWaysWithWrapAround()
	{
		Menu();
		var buttons = mc.optionsRoot.GetComponentsInChildren<ButtonDifficulty>();
		var label = buttons[0].difficultyValueLabel;
		// Forward presses run until the last level, and one more wraps to EASY, stored as 0. From
		// EASY, two backward presses wrap past the end and land on HARD, stored as 2.
		while (label.text != "REDICULOUS")
			Press(buttons[0]);

		Press(buttons[0]);
		Assert.Equal("EASY 0", label.text + " " + PlayerPrefs.GetInt("difficulty"));
		Press(buttons[1]);
		Press(buttons[1]);
		Assert.Equal("HARD 2", label.text + " " + PlayerPrefs.GetInt("difficulty"));
	}

	[Fact]
	public void GraphicsQualityCyclesAndIsAppliedAgainOnTheNextStart()
	{
		Menu();
		var button = Find<ButtonGraphicsQuality>(mc.optionsRoot);
		// From FANTASTIC, two presses wrap to the first level and move on to FAST, quality 1. The
		// next QualityManager start must apply that saved level over the 4 set by hand.
		while (button.valueLabel.text != "FANTASTIC")
			Press(button);
		Press(button);
		Press(button);
		Assert.Equal("FAST 1", button.valueLabel.text + " " + QualitySettings.GetQualityLevel());

		QualitySettings.SetQualityLevel(4);
		Inactive("next start", typeof(QualityManager)).active = true;
		Assert.Equal(1, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void ThumbpadOptionsAreStoredAndHonouredByTheGame()
	{
		Menu();
		Open<ButtonOptions>();
		// After the checkbox is pressed, the reference stays hidden until the slider moves. At
		// slider value 1 it shows at x 940, and Back hides it again. A game thumbpad started later
		// in infiltration must take the same x and stay hidden.
		Press(Find<UICheckbox>(mc.optionsRoot));
		Assert.False(mc.joystickReferenceTexture.enabled);
		Find<UISlider>(mc.optionsRoot).sliderValue = 1;
		Assert.True(mc.joystickReferenceTexture.enabled && mc.joystickReferenceTexture.pixelInset.x == 940);
		Press(Find<ButtonBack>(mc.optionsRoot));
		Assert.False(mc.joystickReferenceTexture.enabled);
		Application.LoadLevel("infiltration");
		Engine.Frame();

		var pad = Inactive("thumbpad", typeof(Joystick), typeof(JoystickSizer));
		pad.active = true;
		Engine.Frame();
		Assert.True(!pad.guiTexture.enabled && pad.guiTexture.pixelInset.x == 940);
	}

	void Keys(string keys)
	{
		// Waits for the keypad to show before typing and for it to close afterwards. First throws
		// if no key has that name.
		Engine.Run(1.3f);
		foreach (string key in keys.Split(' '))
			Press(mc.keypad.GetComponentsInChildren<ButtonKeypadKey>().First(b => b.key == key));
		Engine.Run(1.3f);
	}

	[Fact]
	public void DebugKeypadOpensThePlayHavenMenu()
	{
		// The trigger is pressed before the menu is built, so the options keep their debug button.
		// The token saved in preferences is expected in the token label.
		Press(Add<DebugModeTrigger>(new GameObject("options")));
		PlayerPrefs.SetString("ph-token", "token1");
		Menu();
		Assert.Equal("token1", mc.phTokenLabel.text);
		Open<ButtonOptions>();

		var debug = mc.debugButton.GetComponent<ButtonDebug>();
		Press(debug);
		// reset is expected to close the keypad and return to the options. The longer sequence
		// below is expected to open the token panel.
		Keys("1 reset");
		Assert.True(!mc.keypad.enabled && Colliders(mc.optionsRoot, true) && mc.uiCamera.enabled);
		Press(debug);
		Keys("1 2 enter 2 4 6 5 5 1 9 3 7 enter");
		Assert.True(Colliders(mc.playHavenRoot, true) && mc.uiCamera.enabled);

		// Typing goes through the textfield's touch keyboard: the text is set, marked done, and
		// one frame is run. The token must then reach both the preferences and the binding.
		Press(mc.phTokenTextfield);
		mc.phTokenTextfield.touchScreenKeyboard.text = "token2";
		mc.phTokenTextfield.touchScreenKeyboard.done = true;
		Engine.Frame();
		Assert.Equal("token2 token2", PlayerPrefs.GetString("ph-token") + " " + PlayHaven.PlayHavenBinding.token);

		string requested = null;
		// The bundle is pointed at the local file, and the button should request it and then load
		// the level of the same name.
		Bundle("playhaven", Local);
		AssetBundleManager.Instance.OnAssetLoadStarted += (asset, www) => requested = asset.name;
		Press(Find<ButtonPlayHaven>(mc.playHavenRoot));
		Until(() => Application.loadedLevelName != "");
		Assert.Equal("playhaven playhaven", requested + " " + Application.loadedLevelName);
	}

	[Fact]
	public void LinksOpenTheirPages()
	{
		Menu();
		var log = Logged(() =>
		{
			Press(Find<ButtonFacebook>(mc.mainRoot));
			Press(Find<ButtonSupport>(mc.mainRoot));
			Press(Find<ButtonMoreGames>(mc.mainRoot));
		});
		// Each link logs what it opens, and the asserts match part of each message.
		Assert.Contains("web view", log);
		Assert.Contains("e-mail to support@", log);
		Assert.Contains("'more_games'", log);
	}

	[Fact]
	public void BootstrapPingsWhenForcedAndReachabilityFollowsThePing()
	{
		Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		var boot = Inactive("Bootstrap", typeof(NetworkManager), typeof(DataManager), typeof(LocalizationManager),
			typeof(PlayHavenManager), typeof(VirtualGoodsManager), typeof(Bootstrap));
		// With a missing ping address and a forced ping, boot must still reach the menu but report
		// the network unreachable.
		boot.GetComponent<NetworkManager>().pingAddress = Missing;
		boot.GetComponent<Bootstrap>().forcePingAttempt = true;
		boot.active = true;
		Until(() => Application.loadedLevelName == "menu");

		Assert.False(NetworkManager.Instance.IsNetworkReachable);

		// An event created already set lets Served answer in full at once, so a new ping should
		// mark the network reachable.
		NetworkManager.Instance.pingAddress = Served(new ManualResetEventSlim(true));
		NetworkManager.Instance.StartCoroutine(NetworkManager.Instance.PingEndpoint());
		Until(() => NetworkManager.Instance.IsNetworkReachable);
	}
}
