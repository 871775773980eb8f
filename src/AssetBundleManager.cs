using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Downloads the game's content bundles by name. A bundle already loaded is not fetched again.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
	public delegate void AssetWWWHandler(Asset asset, WWW www);
	public delegate void AssetErrorHandler(Asset asset, string error);

	/// <summary> Raised when a download starts, with the WWW that fetches it. </summary>
	public event AssetWWWHandler OnAssetLoadStarted;
	/// <summary> Raised when a download fails, with its error. </summary>
	public event AssetErrorHandler OnAssetLoadError;

	/// <summary> A content bundle and the address it is fetched from. </summary>
	[System.Serializable]
	public class Asset
	{
		public string name;
		public string url;
	}

	/// <summary> The bundles this manager knows; the addresses are settings. </summary>
	public Asset[] assets = new Asset[] {
		new Asset { name = "levelpack1", url = "http://localhost/bundles/levelpack1.unity3d" },
		new Asset { name = "playhaven", url = "http://localhost/bundles/playhaven.unity3d" }
	};

	private List<Asset> loaded = new List<Asset>();

	/// <summary> The scene's AssetBundleManager, or null. </summary>
	public static AssetBundleManager Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	/// <summary> The asset of that name, or null. </summary>
	public Asset FindAssetByName(string name)
	{
		foreach (Asset asset in assets)
		{
			if (asset.name == name)
				return asset;
		}
		return null;
	}

	public IEnumerator LoadAsset(string name)
	{
		Asset asset = FindAssetByName(name);
		if (asset == null)
		{
			Debug.LogError("AssetBundleManager: no asset named " + name);
			yield break;
		}
		yield return StartCoroutine(LoadAsset(asset));
	}

	public IEnumerator LoadAsset(Asset asset)
	{
		if (loaded.Contains(asset))
			yield break;

		WWW www = new WWW(asset.url);
		if (OnAssetLoadStarted != null)
			OnAssetLoadStarted(asset, www);
		yield return www;

		if (string.IsNullOrEmpty(www.error))
			loaded.Add(asset);
		else if (OnAssetLoadError != null)
			OnAssetLoadError(asset, www.error);
	}
}
