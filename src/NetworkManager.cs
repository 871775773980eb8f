using UnityEngine;
using System.Collections;

/// <summary>
/// Tells whether the network can be reached: from the engine's reachability, then from the last ping.
/// </summary>
public class NetworkManager : MonoBehaviour
{
	/// <summary> The address PingEndpoint fetches. </summary>
	public string pingAddress = "http://localhost/";

	private bool pinged;
	private bool pingSucceeded;

	/// <summary> The scene's NetworkManager, or null. </summary>
	public static NetworkManager Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public bool IsNetworkReachable
	{
		get
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
				return false;
			return !pinged || pingSucceeded;
		}
	}

	/// <summary> Fetches the ping address and keeps whether it answered. </summary>
	public IEnumerator PingEndpoint()
	{
		WWW www = new WWW(pingAddress);
		yield return www;

		pinged = true;
		pingSucceeded = string.IsNullOrEmpty(www.error);
		if (Debug.isDebugBuild)
			Debug.Log("NetworkManager: ping " + (pingSucceeded ? "answered" : "failed: " + www.error));
	}
}
