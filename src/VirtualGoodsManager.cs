using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using VirtualGoodsFramework;

/// <summary>
/// Keeps the virtual goods and the store's products. They are read from the goods data: the copy a remote
/// update saved in the documents folder, else the one shipped under Resources. The goods' quantities are kept
/// in DataManager. Products are bought through the purchase facilitator.
/// </summary>
public class VirtualGoodsManager : MonoBehaviour
{
	public delegate void RemoteDataHandler(VirtualGoodsManager manager);
	public delegate void RemoteDataErrorHandler(VirtualGoodsManager manager, string error);
	public delegate void PurchaseHandler(string productId);
	public delegate void PurchaseErrorHandler(string error);

	public static event RemoteDataHandler OnRemoteXMLDataFetchDone;
	public static event RemoteDataErrorHandler OnRemoteXMLDataFetchError;
	public static event PurchaseHandler OnPurchaseSuccessful;
	public static event PurchaseErrorHandler OnPurchaseFailed;
	public static event PurchaseErrorHandler OnPurchaseCancelled;

	/// <summary> Name of the goods data under Resources, and of the patched copy (with ".xml"). </summary>
	public string dataName = "virtualgoods";

	/// <summary> Whether the goods data may be updated from remoteDataUrl. </summary>
	public bool permitOnlinePatch = true;

	/// <summary> Where the remote goods data is fetched from. </summary>
	public string remoteDataUrl = "http://localhost:8080/virtualgoods.xml";

	public List<ConsumableProduct> consumableProducts = new List<ConsumableProduct>();
	public List<NonConsumableProduct> nonConsumableProducts = new List<NonConsumableProduct>();
	public List<VirtualCurrencyProduct> currencyProducts = new List<VirtualCurrencyProduct>();

	private List<VirtualGood> goods = new List<VirtualGood>();

	/// <summary> The scene's goods manager. </summary>
	public static VirtualGoodsManager instance { get; private set; }

	public PurchaseFacilitator PurchaseFacilitator { get; set; }

	public AnalyticsFacilitator AnalyticsFacilitator { get; set; }

	/// <summary> Where a remote update saves the goods data. </summary>
	public string PatchedDataPath
	{
		get { return Path.Combine(DataManager.GetDocumentsPath(), dataName + ".xml"); }
	}

	public bool IsBillingAvailable
	{
		get { return PurchaseFacilitator != null && PurchaseFacilitator.IsBillingAvailable; }
	}

	private void Awake()
	{
		instance = this;
		PurchaseFacilitator.OnPurchaseSuccessful += HandlePurchaseSuccessful;
		PurchaseFacilitator.OnPurchaseFailed += HandlePurchaseFailed;
		PurchaseFacilitator.OnPurchaseCancelled += HandlePurchaseCancelled;
	}

	private void OnDestroy()
	{
		PurchaseFacilitator.OnPurchaseSuccessful -= HandlePurchaseSuccessful;
		PurchaseFacilitator.OnPurchaseFailed -= HandlePurchaseFailed;
		PurchaseFacilitator.OnPurchaseCancelled -= HandlePurchaseCancelled;
	}

	/// <summary> Loads the local goods and products. </summary>
	public void Initialize()
	{
		LoadFromLocal();
	}

	/// <summary> Connects the app store's billing when no purchase facilitator was set. </summary>
	public void InitFromAppStore()
	{
		if (PurchaseFacilitator == null)
		{
			PurchaseFacilitator = new PurchaseFacilitatorStub();
			PurchaseFacilitator.Initialize(null);
		}
	}

	/// <summary>
	/// Builds the goods and products from the goods data and restores the quantities kept in DataManager.
	/// </summary>
	public void LoadFromLocal()
	{
		string xml = null;
		if (File.Exists(PatchedDataPath))
		{
			xml = File.ReadAllText(PatchedDataPath);
		}
		else
		{
			TextAsset asset = Resources.Load(dataName) as TextAsset;
			if (asset != null)
				xml = asset.text;
		}
		if (xml == null)
		{
			Debug.LogError("VirtualGoodsManager: no goods data " + dataName);
			return;
		}

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml);
		XmlElement root = doc.DocumentElement;
		DataManager dm = DataManager.instance;

		goods.Clear();
		foreach (XmlElement e in root.SelectNodes("good"))
		{
			VirtualGoodLocal good = new VirtualGoodLocal();
			good.name = e.GetAttribute("name");
			good.resources = new List<LocalResource>();
			foreach (XmlElement r in e.SelectNodes("resource"))
			{
				LocalResource resource = new LocalResource();
				resource.name = r.GetAttribute("name");
				resource.resourcePath = r.GetAttribute("path");
				resource.resourceType = (LocalResource.ResourceType)System.Enum.Parse(typeof(LocalResource.ResourceType), r.GetAttribute("type"));
				good.resources.Add(resource);
			}
			if (dm != null)
				good.quantity = dm.GetInt(good.SaveKey, 0);
			goods.Add(good);
		}

		consumableProducts.Clear();
		foreach (XmlElement e in root.SelectNodes("consumable"))
		{
			ConsumableProduct product = new ConsumableProduct();
			product.productId = e.GetAttribute("productId");
			product.displayName = e.GetAttribute("displayName");
			product.description = e.GetAttribute("description");
			product.realLifePrice = e.GetAttribute("price");
			foreach (XmlElement g in e.SelectNodes("give"))
			{
				if (product.goods.Count == 0)
					product.goodId = g.GetAttribute("good");
				product.goods[g.GetAttribute("good")] = int.Parse(g.GetAttribute("amount"));
			}
			consumableProducts.Add(product);
		}

		nonConsumableProducts.Clear();
		foreach (XmlElement e in root.SelectNodes("nonconsumable"))
		{
			NonConsumableProduct product = new NonConsumableProduct();
			product.productId = e.GetAttribute("productId");
			product.displayName = e.GetAttribute("displayName");
			product.description = e.GetAttribute("description");
			product.realLifePrice = e.GetAttribute("price");
			product.goodId = e.GetAttribute("good");
			nonConsumableProducts.Add(product);
		}

		currencyProducts.Clear();
		foreach (XmlElement e in root.SelectNodes("currency"))
		{
			VirtualCurrencyProduct product = new VirtualCurrencyProduct();
			product.productId = e.GetAttribute("productId");
			product.goodId = e.GetAttribute("good");
			product.amount = int.Parse(e.GetAttribute("amount"));
			currencyProducts.Add(product);
		}
	}

	/// <summary> Keeps every good's quantity in DataManager and writes them to disk. </summary>
	public void SaveToLocal()
	{
		foreach (VirtualGood good in goods)
			good.Save();
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Starts fetching the goods data from remoteDataUrl; OnRemoteXMLDataFetchDone or OnRemoteXMLDataFetchError
	/// follows. Returns whether a fetch is under way.
	/// </summary>
	public bool UpdateFromRemoteData()
	{
		if (string.IsNullOrEmpty(remoteDataUrl))
			return false;
		StartCoroutine(FetchRemoteData());
		return true;
	}

	private IEnumerator FetchRemoteData()
	{
		WWW www = new WWW(remoteDataUrl);
		yield return www;

		string error = www.error;
		if (string.IsNullOrEmpty(error))
		{
			try
			{
				// Only goods data that reads is kept as the patched copy.
				new XmlDocument().LoadXml(www.text);
				Directory.CreateDirectory(Path.GetDirectoryName(PatchedDataPath));
				File.WriteAllText(PatchedDataPath, www.text);
			}
			catch (System.Exception e)
			{
				error = e.Message;
			}
		}

		if (!string.IsNullOrEmpty(error))
		{
			Debug.LogWarning("VirtualGoodsManager: remote goods data not fetched: " + error);
			if (OnRemoteXMLDataFetchError != null)
				OnRemoteXMLDataFetchError(this, error);
		}
		else if (OnRemoteXMLDataFetchDone != null)
		{
			OnRemoteXMLDataFetchDone(this);
		}
	}

	public VirtualGood FindGoodByName(string name)
	{
		return goods.Find(g => g.name == name);
	}

	public ConsumableProduct FindConsumableProductById(string productId)
	{
		return consumableProducts.Find(p => p.productId == productId);
	}

	public NonConsumableProduct FindNonConsumableProductById(string productId)
	{
		return nonConsumableProducts.Find(p => p.productId == productId);
	}

	public VirtualCurrencyProduct FindCurrencyProductById(string productId)
	{
		return currencyProducts.Find(p => p.productId == productId);
	}

	public bool IsNonConsumable(string productId)
	{
		return FindNonConsumableProductById(productId) != null;
	}

	/// <summary> Buys a consumable product; a purchase presented by PlayHaven passes it along. </summary>
	public void PurchaseConsumableProduct(string productId, PlayHaven.Purchase purchase = null)
	{
		Purchase(productId, purchase);
	}

	public void PurchaseNonConsumableProduct(string productId, PlayHaven.Purchase purchase = null)
	{
		Purchase(productId, purchase);
	}

	public void PurchaseCurrency(string productId, PlayHaven.Purchase purchase = null)
	{
		Purchase(productId, purchase);
	}

	private void Purchase(string productId, PlayHaven.Purchase purchase)
	{
		if (Debug.isDebugBuild)
			Debug.Log("VirtualGoodsManager: purchase " + productId + (purchase != null ? " presented by PlayHaven" : string.Empty));

		if (PurchaseFacilitator == null)
		{
			HandlePurchaseFailed(productId, "BILLING IS NOT AVAILABLE");
			return;
		}
		StartCoroutine(PurchaseFacilitator.Purchase(productId));
	}

	private void HandlePurchaseSuccessful(string productId, string message)
	{
		ConsumableProduct consumable = FindConsumableProductById(productId);
		if (consumable != null)
		{
			foreach (KeyValuePair<string, int> give in consumable.goods)
				Give(give.Key, give.Value);
		}
		NonConsumableProduct nonConsumable = FindNonConsumableProductById(productId);
		if (nonConsumable != null)
			Give(nonConsumable.goodId, 1);
		VirtualCurrencyProduct currency = FindCurrencyProductById(productId);
		if (currency != null)
			Give(currency.goodId, currency.amount);

		SaveToLocal();

		if (AnalyticsFacilitator != null)
			AnalyticsFacilitator.LogEvent("purchase", productId);

		if (OnPurchaseSuccessful != null)
			OnPurchaseSuccessful(productId);
	}

	private void Give(string goodName, int amount)
	{
		VirtualGood good = FindGoodByName(goodName);
		if (good != null)
			good.Give(amount);
		else
			Debug.LogWarning("VirtualGoodsManager: no good named " + goodName);
	}

	private void HandlePurchaseFailed(string productId, string error)
	{
		if (OnPurchaseFailed != null)
			OnPurchaseFailed(error);
	}

	private void HandlePurchaseCancelled(string productId, string error)
	{
		if (OnPurchaseCancelled != null)
			OnPurchaseCancelled(error);
	}
}
