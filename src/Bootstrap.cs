/*
 * Startup sequence run as one coroutine. It optionally pings the network, loads saved progress and
 * waits until the data manager is ready. It then initializes localization, analytics, notification
 * keys, glory data and the virtual goods manager, waiting for a remote data fetch when one starts.
 * Finally it loads nextScene and removes this component.
 */
using System.Collections;
using UnityEngine;

public class Bootstrap : MonoBehaviour
{
    public bool forcePingAttempt = false;
    public string nextScene = "menu";
    private bool waiting;
	public bool maskNetworkReachable = false;

    private void Awake()
    {
        // Keeps this object through the scene change; Destroy(this) at the end removes only this
        // component, not the GameObject.
        DontDestroyOnLoad(gameObject);

        StartCoroutine(Do());
    }

    private IEnumerator Do()
    {
		NetworkManager networkManager = NetworkManager.Instance; 
		// The ping runs only when forced or on a carrier data connection; otherwise reachability
		// is whatever the network manager already reports.
		if (forcePingAttempt || (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)) {
            yield return StartCoroutine(networkManager.PingEndpoint());
		}
		
		bool networkIsReachable = networkManager.IsNetworkReachable;
		if ( Debug.isDebugBuild ) { Debug.Log("Bootstrap: data manager"); }
        DataManager dm = DataManager.instance;

        dm.LoadProgress();

        while (!dm.IsReady)
        {
            yield return null;
        }

        if (Debug.isDebugBuild) { Debug.Log("Bootstrap: localization"); }
        LocalizationManager lm = LocalizationManager.instance;
        lm.Initialize();
        yield return null;

        if (Debug.isDebugBuild) { Debug.Log("Bootstrap: Flurry analytics"); }
        AnalyticsFlurry fa = new AnalyticsFlurry();
        fa.Initialize(null);

        var ph = PlayHavenManager.instance;
        // Saved keys take priority, with the manager's Android values as the fallback.
        var token = PlayerPrefs.GetString("ph-token", ph.tokenAndroid);
        var secret = PlayerPrefs.GetString("ph-secret", ph.secretAndroid);

        PlayHaven.PlayHavenBinding.SetKeys(token, secret);

        if (networkIsReachable)
        {
            ph.OpenNotification();
        }

        var glory = GloryManager.instance;
        if (glory != null) {
            glory.LoadFromLocal();
        }
		
        if (Debug.isDebugBuild) { Debug.Log("Bootstrap: VGF"); }

        VirtualGoodsManager vgf = VirtualGoodsManager.instance;

		// In the editor a stub purchase facilitator is installed and initialized before the
		// manager's own Initialize.
		if (Application.isEditor) {
        	vgf.PurchaseFacilitator = new PurchaseFacilitatorStub();
			vgf.PurchaseFacilitator.Initialize(null);
		}
		vgf.Initialize();
        
        if (networkIsReachable)
        {
            // Both handlers are attached before the fetch starts; either one loads local data,
            // sets the analytics facilitator and clears waiting.
            VirtualGoodsManager.OnRemoteXMLDataFetchError += HandleVirtualGoodsManagerOnRemoteXMLDataFetchError;
            VirtualGoodsManager.OnRemoteXMLDataFetchDone += HandleVirtualGoodsManagerOnRemoteXMLDataFetchDone;

            if (vgf.permitOnlinePatch)
            {
                // waiting takes UpdateFromRemoteData's return; false means no fetch is pending, so
                // local data is loaded right away.
                waiting = vgf.UpdateFromRemoteData();
            }
            else
            {
                waiting = false;
            }

            if (!waiting)
            {
                vgf.LoadFromLocal();
                vgf.AnalyticsFacilitator = AnalyticsFacilitator.instance;
            }

            // Polls every half second until a handler clears waiting, with no timeout.
            while (waiting)
            {
                yield return new WaitForSeconds(0.5f);
            }

            VirtualGoodsManager.OnRemoteXMLDataFetchError -= HandleVirtualGoodsManagerOnRemoteXMLDataFetchError;
            VirtualGoodsManager.OnRemoteXMLDataFetchDone -= HandleVirtualGoodsManagerOnRemoteXMLDataFetchDone;
        }
        else
        {
            // Without a network, only the analytics facilitator is assigned here.
            vgf.AnalyticsFacilitator = AnalyticsFacilitator.instance;
        }
        
        vgf.InitFromAppStore();        

        Application.LoadLevel(nextScene);

        Destroy(this);
    }
    private void HandleVirtualGoodsManagerOnRemoteXMLDataFetchDone(VirtualGoodsManager vgf)
    {
        vgf.LoadFromLocal();
        vgf.AnalyticsFacilitator = AnalyticsFacilitator.instance;
        waiting = false;
    }

    private void HandleVirtualGoodsManagerOnRemoteXMLDataFetchError(VirtualGoodsManager vgf, string error)
    {
        vgf.LoadFromLocal();
        vgf.AnalyticsFacilitator = AnalyticsFacilitator.instance;
        waiting = false;
    }
}
