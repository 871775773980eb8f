/*
 * Stores the chosen spawner index, optionally auto-saves with the player's progress set to the
 * target scene, then hands the scene change to a MissionController when one exists or loads it
 * itself, optionally after loading the "levelpack1" asset bundle. LoadSceneNow starts this work.
 */
using UnityEngine;
using System.Collections;

public class LoadScene : MonoBehaviour 
{
	public string sceneToLoad;
	
	public int spawnerIndex;
	
	public bool fromAssetBundle = true;
	public bool autoSave = true;
	
	/// <summary>
	/// Key under which spawnerIndex is stored, in DataManager when its instance exists, otherwise
	/// in PlayerPrefs.
	/// </summary>
	public static string KEY_DATA_SPAWN_INDEX = "spawnIndex";
	
	private MissionController missionController;
	private Player player;
	
	private void Awake()
	{
		// Mission controller may not exist in scene
		missionController = FindObjectOfType(typeof(MissionController)) as MissionController;
	}

	private void Start()
	{
		// player is set only here, so if LoadSceneNow runs before Start the progress update is
		// skipped.
		player = Player.instanceGO.GetComponentInChildren<Player>();
	}

	private void LoadSceneNow()
	{
		StartCoroutine(MissionComplete());
	}
	
	private IEnumerator MissionComplete()
	{
		DataManager dm = DataManager.instance;
		if (dm != null) {
			dm.SetInt(KEY_DATA_SPAWN_INDEX, spawnerIndex);
		}
		else {
			PlayerPrefs.SetInt(KEY_DATA_SPAWN_INDEX, spawnerIndex);
		}
		PlayerPrefs.Save();
		
		if (autoSave) {
			GameSaveManager gsm = GameSaveManager.Instance;
			if (gsm) {
				if (Application.loadedLevelName != "playhaven" && player) {
					player.Progress = sceneToLoad;
					if (Debug.isDebugBuild) {
						Debug.Log ("player's scene progress updated: " + sceneToLoad);
					}
				}
				
				// save location and player data
				Debug.Log("auto-save start...");
				// The handlers are attached before Save(true) so progress reports and the
				// completion event are not missed; HandleGameSaveManagerOnSaved detaches both.
				GameSaveManager.OnSaved += HandleGameSaveManagerOnSaved;
				GameSaveManager.OnGameSaveManagerProgress += HandleGameSaveManagerOnGameSaveManagerProgress;
				gsm.Save(true);
			}
		}
		
		// Not all presentation rooms have mission controller attached
		if (missionController != null)
			missionController.CompletedMission(sceneToLoad, fromAssetBundle);
		// If regular load, just do it.
		else if (fromAssetBundle == true)
		{
			AssetBundleManager abm = AssetBundleManager.Instance;
			if (abm != null)
			{
				abm.OnAssetLoadStarted += HandleAbmOnAssetLoadStarted;
				// Waits for the level pack to load before changing scene; the empty start handler
				// is attached only while that load runs.
				yield return StartCoroutine( abm.LoadAsset("levelpack1") );
				abm.OnAssetLoadStarted -= HandleAbmOnAssetLoadStarted;
				yield return new WaitForSeconds(1f);
				Application.LoadLevel(sceneToLoad);
			}
			else
			{
				if (Debug.isDebugBuild)
					Debug.LogError("Asset bundle manager not found, so not able to load next scene");
			}
		}
		else
		{
			yield return new WaitForSeconds(1f);
			Application.LoadLevel(sceneToLoad);
		}
	}
	
	void HandleAbmOnAssetLoadStarted (AssetBundleManager.Asset asset, WWW www)
	{
	}
	
	void HandleGameSaveManagerOnGameSaveManagerProgress (float progress)
	{
		if (Debug.isDebugBuild) {
			Debug.Log( string.Format("... {0}", progress) );
		}
	}

	void HandleGameSaveManagerOnSaved ()
	{
		GameSaveManager.OnSaved -= HandleGameSaveManagerOnSaved;
		GameSaveManager.OnGameSaveManagerProgress -= HandleGameSaveManagerOnGameSaveManagerProgress;
		
		if (Debug.isDebugBuild) {
			Debug.Log ("auto-save complete.");
		}
	}
}
