/*
 * Loads one asset bundle at a time through the AssetBundleManager on the same object and relays
 * its progress as static events. Load starts the LoadBundle coroutine, which hooks the manager's
 * start and error events for the length of the load. Afterwards it raises OnAssetLoadCompleted
 * unless an error came in.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AssetBundleManager))]
public class ContentManager : MonoBehaviour
{
    public delegate void ContentManagerWWWHandler(AssetBundleManager.Asset asset, WWW www);
    public delegate void ContentManagerHandler(AssetBundleManager.Asset asset);
    public delegate void ContentManagerFailedHandler(AssetBundleManager.Asset asset, string error);

    private AssetBundleManager abm;
    private bool isLoadingABundle;
    private bool loadFailed;

    private static ContentManager instance;
    public static ContentManager Instance
    {
        get
        {
            // Cached after the first successful FindObjectOfType lookup; null if no ContentManager
            // is in the scene.
            if (!instance)
            {
                instance = FindObjectOfType(typeof(ContentManager)) as ContentManager;
            }

            return instance;
        }
    }

    public static event ContentManagerWWWHandler OnAssetLoadStarted;
    public static event ContentManagerHandler OnAssetLoadCompleted;
    public static event ContentManagerFailedHandler OnAssetLoadFailed;

    void Awake()
    {
        abm = GetComponent<AssetBundleManager>();
    }

    public bool Load(string name)
    {
        // Returns false and starts nothing while another bundle is loading.
        if (!isLoadingABundle)
        {
            StartCoroutine(LoadBundle(name));
            return true;
        }

        return false;
    }

    IEnumerator LoadBundle(string name)
    {
        isLoadingABundle = true;

        AssetBundleManager.Asset asset = abm.FindAssetByName(name);

        // An unknown name raises no event at all; only the busy flag is cleared.
        if(asset != null)
        {
            // Reset for each load so that an earlier failure does not suppress this completion.
            loadFailed = false;
            abm.OnAssetLoadStarted += HandleAssetBundleManagerOnAssetLoadStarted;
            abm.OnAssetLoadError += HandleAssetBundleManagerOnAssetLoadError;
            
        	yield return StartCoroutine(abm.LoadAsset(asset));

        	// loaded, unless the error event was raised
        	if (!loadFailed && OnAssetLoadCompleted != null) 
        	{
        		OnAssetLoadCompleted(asset);
        	}

            // Detached after each load, so the manager's events outside a load are not relayed.
            abm.OnAssetLoadStarted -= HandleAssetBundleManagerOnAssetLoadStarted;
            abm.OnAssetLoadError -= HandleAssetBundleManagerOnAssetLoadError;
        }

        isLoadingABundle = false;
    }

    private void HandleAssetBundleManagerOnAssetLoadError(AssetBundleManager.Asset asset, string error)
    {
	    loadFailed = true;
	    if (OnAssetLoadFailed != null)
	    {
		    OnAssetLoadFailed(asset, error);
	    }
    }

    private void HandleAssetBundleManagerOnAssetLoadStarted(AssetBundleManager.Asset asset, WWW www)
    {
	    if (OnAssetLoadStarted != null)
	    {
		    OnAssetLoadStarted(asset, www);
	    }
    }
}
