/*
 * Tests the virtual goods framework through scenes built in code: saved quantities, the boot-time
 * remote data fetch, the armory store list and purchases, player kits, reward and purchase grants,
 * local resources and glory. Most tests start from Managers(), build only the objects the
 * behaviour under test needs, and step frames through Engine. Engine.Reset followed by Managers()
 * checks that values survive a fresh start. PaidFacilitator is billing whose every purchase
 * succeeds. Handlers on static success and failure events are removed in finally blocks so they do
 * not reach later tests.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using VirtualGoodsFramework;
using Xunit;

/// <summary> A store's billing that pays every purchase: only tests set it. </summary>
public class PaidFacilitator : PurchaseFacilitator
{
	public override void Initialize(object options) { }
	public override bool IsBillingAvailable { get { return true; } }
	/// <summary>
	/// Yields one frame before reporting success, so a caller sees the purchase pending until the
	/// next Engine.Frame.
	/// </summary>
	public override IEnumerator Purchase(string productId)
	{
		yield return null;
		PurchaseSucceeded(productId, "paid");
	}
}

public class GoodsTests : SceneTest
{
	static VirtualGood Good(string name) { return VirtualGoodsManager.instance.FindGoodByName(name); }

	/// <summary>
	/// Creates a named child of parent carrying T. A UIButton also gets a BoxCollider, which Store
	/// needs when it reads item.button.collider.
	/// </summary>
	static T Child<T>(string name, GameObject parent) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		if (typeof(T).IsSubclassOf(typeof(Collider)) || typeof(T) == typeof(UIButton))
			go.AddComponent<BoxCollider>();
		return go.AddComponent<T>();
	}

	/// <summary> The armory store as the menu scene holds it: a list panel with its sample item. </summary>
	static ArmoryStoreManager Store()
	{
		// The root is activated only at the end, after every field is set, so the store finds its
		// references in place when it starts. The single frame after that lets it build the list
		// from the sample item.
		GameObject root = Inactive("store", typeof(ArmoryStoreManager), typeof(AudioSource));
		ArmoryStoreManager store = root.GetComponent<ArmoryStoreManager>();
		store.buyAudioSource = root.audio;
		store.draggablePanel = Child<UIDraggablePanel>("panel", root);
		ArmoryStoreItem item = Child<ArmoryStoreItem>("sample", store.draggablePanel.gameObject);
		item.titleLabel = Child<UILabel>("title", item.gameObject);
		item.descriptionLabel = Child<UILabel>("description", item.gameObject);
		item.iconSprite = Child<UISprite>("icon", item.gameObject);
		item.button = Child<UIButton>("buy", item.gameObject);
		item.button.gameObject.AddComponent<ArmoryStoreButton>().manager = store;
		item.buttonLabel = Child<UILabel>("label", item.button.gameObject);
		item.colliders = new Collider[] { item.button.collider };
		store.referenceItem = item.gameObject;
		store.itemHeight = 100;
		store.itemSpacing = 10;
		store.backButton = Child<UIButton>("back", root);
		store.statusLabel = Child<UILabel>("status", root);
		// Only the list show behaviour is checked, so the other behaviour arrays are left empty.
		store.storeHideBehaviours = store.statusShowBehaviours = store.statusHideBehaviours = new MonoBehaviour[0];
		// Starts disabled so a test can tell when the store turns the list back on after a status
		// message.
		UIPanelAlpha shown = Child<UIPanelAlpha>("list", root);
		shown.enabled = false;
		store.storeShowBehaviours = new MonoBehaviour[] { shown };
		root.active = true;
		Engine.Frame();
		return store;
	}

	static ArmoryStoreItem Item(ArmoryStoreManager store, string productId)
	{
		// Rows are looked up by their product id, which is their name. This throws when the row is
		// absent, so absence is checked with FindChild directly.
		return store.draggablePanel.transform.FindChild(productId).GetComponent<ArmoryStoreItem>();
	}

	static void Press(Component button)
	{
		// A press followed by a release, the pair a tap produces.
		button.SendMessage("OnPress", true);
		button.SendMessage("OnPress", false);
	}

	[Fact]
	public void LocalGoodsKeepTheirSavedQuantities()
	{
		Managers();
		// health_kit gains 3. Spending 2 armor kits is expected to leave armor at 0, and both
		// values must come back after the reset.
		Good("health_kit").Give(3);
		Good("armor_kit").Spend(2);
		VirtualGoodsManager.instance.SaveToLocal();

		// Managers are rebuilt here, so the asserts pass only if SaveToLocal wrote the quantities
		// where new managers read them.
		Engine.Reset();
		Managers();
		Assert.Equal(3, Good("health_kit").quantity);
		Assert.Equal(0, Good("armor_kit").quantity);
	}

	[Fact]
	public void BootPatchesTheGoodsDataFromThisMachine()
	{
		// Binding port 0 lets the OS pick a free port. The listener is stopped at once so
		// HttpListener can take the same port on localhost.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		HttpListener http = new HttpListener();
		http.Prefixes.Add("http://localhost:" + port + "/");
		http.Start();
		// The served data is the bundled goods file with one display name changed, so the test can
		// tell the remote copy from the local one.
		string data = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "virtualgoods.xml"))
			.Replace("\"SURVIVAL KIT\"", "\"REMOTE KIT\"");
		new Thread(() =>
		{
			try
			{
				// Every request gets the same body, but only the virtualgoods.xml path gets status
				// 200, so missing.xml yields an error. The loop ends when http.Stop in the finally
				// block makes GetContext throw, and the empty catch absorbs that on the background
				// thread.
				while (true)
				{
					HttpListenerContext c = http.GetContext();
					byte[] body = Encoding.UTF8.GetBytes(data);
					c.Response.StatusCode = c.Request.Url.AbsolutePath == "/virtualgoods.xml" ? 200 : 404;
					c.Response.OutputStream.Write(body, 0, body.Length);
					c.Response.Close();
				}
			}
			catch (Exception) { }
		}) { IsBackground = true }.Start();

		string fetched = null;
		// The events are static, so both handlers are removed in finally.
		VirtualGoodsManager.RemoteDataHandler done = m => fetched = "done";
		VirtualGoodsManager.RemoteDataErrorHandler failed = (m, e) => fetched = "error";
		VirtualGoodsManager.OnRemoteXMLDataFetchDone += done;
		VirtualGoodsManager.OnRemoteXMLDataFetchError += failed;
		try
		{
			// The first pass fetches successfully. The second requests a path answered with 404
			// and expects the error event, while the name patched by the first pass is still read.
			foreach (string file in new[] { "virtualgoods.xml", "missing.xml" })
			{
				Engine.Reset();
				fetched = null;
				Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				GameObject boot = Inactive("Bootstrap", typeof(NetworkManager), typeof(DataManager), typeof(LocalizationManager),
					typeof(PlayHavenManager), typeof(VirtualGoodsManager), typeof(Bootstrap));
				boot.GetComponent<VirtualGoodsManager>().remoteDataUrl = "http://localhost:" + port + "/" + file;
				boot.active = true;
				// Up to 500 frames with a 5 ms sleep each give the listener thread time to answer.
				// The loop stops early once the menu level loads, and the assert after it fails if
				// it never does.
				for (int frame = 0; frame < 500 && Application.loadedLevelName != "menu"; frame++)
				{
					Engine.Frame();
					Thread.Sleep(5);
				}

				Assert.Equal("menu", Application.loadedLevelName);
				Assert.Equal(file == "missing.xml" ? "error" : "done", fetched);
				// The patched copy is kept and read again, also when a later fetch fails.
				Assert.Equal("REMOTE KIT", VirtualGoodsManager.instance.FindConsumableProductById("survival_kit").displayName);
				Assert.NotNull(VirtualGoodsManager.instance.AnalyticsFacilitator);
			}
		}
		finally
		{
			VirtualGoodsManager.OnRemoteXMLDataFetchDone -= done;
			VirtualGoodsManager.OnRemoteXMLDataFetchError -= failed;
			http.Stop();
		}
	}

	[Fact]
	public void StoreListsTheProductsNotOwned()
	{
		Managers();
		ArmoryStoreManager store = Store();

		Transform list = store.draggablePanel.transform;
		// The five rows expected, in list order, when nothing is owned.
		string[] names = { "bioscanner", "health_kit_5", "armor_kit_5", "stim_kit_5", "survival_kit" };
		Assert.Equal(names.Length, list.childCount);
		// Row i sits at -(itemHeight + itemSpacing) * i, with 100 and 10 set in Store: the third
		// row, i = 2, is at -220.
		for (int i = 0; i < names.Length; i++)
			Assert.Equal(-110f * i, Item(store, names[i]).transform.localPosition.y);
		ArmoryStoreItem bioscanner = Item(store, "bioscanner");
		Assert.Equal("BIOSCANNER", bioscanner.titleLabel.text);
		Assert.StartsWith("A HELMET", bioscanner.descriptionLabel.text);
		Assert.Equal("BUY\n$1.99", bioscanner.buttonLabel.text);
		Assert.Equal("item-bioscanner", bioscanner.iconSprite.spriteName);
		// The icon name does not always follow the product id: stim_kit_5 expects item-stim_kit,
		// and survival_kit expects survivalkit.
		Assert.Equal("item-stim_kit", Item(store, "stim_kit_5").iconSprite.spriteName);
		Assert.Equal("survivalkit", Item(store, "survival_kit").iconSprite.spriteName);

		Engine.Reset();
		Managers();
		// With one bioscanner already owned before the store is built, the store must leave that
		// row out.
		Good("bioscanner").Give(1);
		Assert.Null(Store().draggablePanel.transform.FindChild("bioscanner"));
	}

	[Fact]
	public void StoreBuysThroughTheBilling()
	{
		Managers();
		// With app-store billing set up, the press is expected to fail with payment not received
		// and leave the quantity at 0.
		VirtualGoodsManager.instance.InitFromAppStore();
		ArmoryStoreManager store = Store();
		ArmoryStoreItem bioscanner = Item(store, "bioscanner");

		Press(bioscanner.button);
		Assert.StartsWith("PURCHASE IN PROGRESS", store.statusLabel.text);
		Assert.False(store.backButton.isEnabled);
		Engine.Frame();
		Assert.Equal("PURCHASE FAILED\n\nPAYMENT NOT RECEIVED", store.statusLabel.text);
		Assert.Equal(0, Good("bioscanner").quantity);
		// 2.1 seconds let the status message run out. The back button and the disabled list
		// behaviour must then be on again.
		Engine.Run(2.1f);
		Assert.True(store.backButton.isEnabled);
		Assert.True(store.storeShowBehaviours[0].enabled);

		// With no billing at all, the press is expected to end in the not-authorized message
		// without a purchase.
		VirtualGoodsManager.instance.PurchaseFacilitator = null;
		Press(Item(store, "survival_kit").button);
		Assert.StartsWith("YOU ARE NOT AUTHORIZED", store.statusLabel.text);
		Engine.Run(2.1f);

		string bought = null;
		VirtualGoodsManager.PurchaseHandler success = id => bought = id;
		VirtualGoodsManager.OnPurchaseSuccessful += success;
		try
		{
			// Billing that pays lets the next press finish after one frame. The success event
			// carries the product id, the row reads OWNED, and its button is disabled.
			VirtualGoodsManager.instance.PurchaseFacilitator = new PaidFacilitator();
			Press(bioscanner.button);
			Engine.Frame();
			Assert.Equal("bioscanner", bought);
			Assert.Equal("PURCHASE SUCCESSFUL!", store.statusLabel.text);
			Assert.Equal("OWNED", bioscanner.buttonLabel.text);
			Assert.False(bioscanner.button.isEnabled);
			Engine.Run(2.1f);
			// The survival kit bought here is checked after the reset through stim_kit, which must
			// reach 5.
			Press(Item(store, "survival_kit").button);
			Engine.Frame();
		}
		finally
		{
			VirtualGoodsManager.OnPurchaseSuccessful -= success;
		}
		// The reset and rebuild show that both purchases were saved.
		Engine.Reset();
		Managers();
		Assert.Equal(1, Good("bioscanner").quantity);
		Assert.Equal(5, Good("stim_kit").quantity);
	}

	[Fact]
	public void PlayerKitsAddTheStoreGoods()
	{
		Managers();
		Good("health_kit").Give(2);
		Good("bioscanner").Give(1);
		// The player is built inactive so that weapons, fog of war and helmet are set before it
		// starts. With a bioscanner owned, starting is expected to show the helmet and set the fog
		// radius to 12.
		GameObject go = Inactive("Player", typeof(Player), typeof(Armory), typeof(FogOfWarRevealer));
		go.tag = "Player";
		go.GetComponent<Armory>().weapons = new Armory.Weapon[0];
		Player player = go.GetComponent<Player>();
		player.fogOfWar = go.GetComponent<FogOfWarRevealer>();
		player.helmet = Child<Renderer>("helmet", go);
		player.helmet.enabled = false;
		GameObject kit = Inactive("kit", typeof(ButtonUseVitalityKit), typeof(BoxCollider), typeof(UIButton), typeof(UILabel));
		ButtonUseVitalityKit button = kit.GetComponent<ButtonUseVitalityKit>();
		button.quantityButton = kit.GetComponent<UIButton>();
		button.quantityLabel = kit.GetComponent<UILabel>();
		go.active = true;
		kit.active = true;
		Engine.Frame();

		Assert.True(player.helmet.enabled);
		Assert.Equal(12f, player.fogOfWar.radius);
		// Two health kits given plus one added make 3. Each use with health at 10 spends one: the
		// label shows 002 and the saved good drops to 2, then to 1.
		player.AddHealthKit(1);
		Assert.Equal(3, player.KitQuantity(VitalityKitType.Health));
		player.Stats.health = 10;
		button.SendMessage("OnPress", true);
		Assert.Equal("002", button.quantityLabel.text);
		Assert.Equal(2, Good("health_kit").quantity);
		player.Stats.health = 10;
		button.SendMessage("OnPress", true);
		Assert.Equal(1, Good("health_kit").quantity);

		// A trigger entry from a collider on the player. The expected counts read as 100 added to
		// each kit, so the one health kit left becomes 101.
		new GameObject("loser kit").AddComponent<LoserKit>().SendMessage("OnTriggerEnter", go.AddComponent<CapsuleCollider>());
		Assert.Equal(101, player.HealthKitQuantity);
		Assert.Equal(100, player.ArmorKitQuantity);
		Assert.Equal(100, player.StimKitQuantity);
	}

	[Fact]
	public void PlayHavenRewardsAndPurchasesGiveGoods()
	{
		Managers();
		// Billing that pays, so the purchases presented below complete.
		VirtualGoodsManager.instance.PurchaseFacilitator = new PaidFacilitator();
		GameObject placement = Inactive("placement", typeof(PlayHavenContentRequester), typeof(PlayHavenPlacementWithRewardRequest),
			typeof(PlayHavenIAPPurchaseHandler));
		placement.active = true;

		// A reward named after a good adds that quantity. A reward with no matching good, gold, is
		// expected to add nothing and create no good.
		placement.SendMessage("OnPlayHavenRewardGiven", new PlayHaven.Reward { name = "stim_kit", quantity = 7 });
		placement.SendMessage("OnPlayHavenRewardGiven", new PlayHaven.Reward { name = "gold", quantity = 7 });
		Assert.Equal(7, Good("stim_kit").quantity);
		Assert.Null(Good("gold"));

		VirtualGoodsManager.instance.currencyProducts.Add(new VirtualCurrencyProduct { productId = "crate", goodId = "armor_kit", amount = 20 });
		// The asserts read as survival_kit giving 5 health and 5 armor kits, which with the
		// crate's 20 makes 25 armor. The unknown product adds nothing.
		foreach (string productId in new[] { "survival_kit", "bioscanner", "crate", "unknown" })
			PlayHavenManager.instance.PresentPurchase(1, new PlayHaven.Purchase { productIdentifier = productId });
		Engine.Frame();
		Assert.Equal(5, Good("health_kit").quantity);
		Assert.Equal(25, Good("armor_kit").quantity);
		Assert.Equal(1, Good("bioscanner").quantity);
	}

	[Fact]
	public void LocalGoodsGiveTheirResources()
	{
		Managers();
		// The cast holds only while health_kit is a local good in the goods data.
		VirtualGoodLocal good = (VirtualGoodLocal)Good("health_kit");
		good.resources.Add(new LocalResource { name = "text", resourcePath = "FIRST AID", resourceType = LocalResource.ResourceType.StringData });
		good.resources.Add(new LocalResource { name = "count", resourcePath = "42", resourceType = LocalResource.ResourceType.IntegerData });
		good.resources.Add(new LocalResource { name = "table", resourcePath = "localization" });
		good.resources.Add(new LocalResource { name = "none", resourcePath = "" });

		// title comes from the goods data, not from the resources added here. count is read as
		// IntegerData into 42, a resource with no type loads the named asset as a TextAsset, and
		// unknown names give null.
		Assert.True(good.ResourceExists("title"));
		Assert.False(good.ResourceExists("none"));
		Assert.False(good.ResourceExists("unknown"));
		Assert.Equal("HEALTH KIT", good.GetResourceByName("title"));
		Assert.Equal("FIRST AID", good.GetResourceByName("text"));
		Assert.Equal(42, good.GetResourceByName("count"));
		Assert.IsType<TextAsset>(good.GetResourceByName("table"));
		Assert.Null(good.GetResourceByName("unknown"));
	}

	[Fact]
	public void GloryIsRestored()
	{
		GameObject go = Managers();
		// The value is stored under the manager's own key before the component exists, so
		// LoadFromLocal has it to read.
		DataManager.instance.SetInt(GloryManager.KEY_GLORY, 7);
		go.AddComponent<GloryManager>().LoadFromLocal();
		Assert.Equal(7, GloryManager.instance.gloryPoints);
	}
}
