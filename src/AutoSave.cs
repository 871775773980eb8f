/*
 * Saves the game with the player's progress set to a scene. AutoSaveNow uses the LoadScene target
 * on this object if there is one, else the current level. UpdatePlayerProgress stores that scene
 * on the Player and starts a save whose progress and completion are logged.
 */
using UnityEngine;

public class AutoSave : MonoBehaviour
{
    void AutoSaveNow()
    {
        LoadScene ls = GetComponent<LoadScene>();
        UpdatePlayerProgress(ls ? ls.sceneToLoad : Application.loadedLevelName);
    }

    /// <summary>
    /// Sets the player's progress to the scene and saves the game (TriggerToLoadScene sends the scene it loads).
    /// </summary>
    void UpdatePlayerProgress(string scene)
    {
        GameSaveManager gsm = GameSaveManager.Instance;

        if (gsm)
        {
            // In the level named here the progress is left unchanged, but the save still runs.
            if (Application.loadedLevelName != "playhaven")
            {
                Player p = Player.instanceGO.GetComponentInChildren<Player>();
                if (p)
                {
                    p.Progress = scene;

                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("player's scene progress updated: " + p.Progress);
                    }
                }
            }

            Debug.Log("auto-save start...");

            // Handlers are attached just before Save and detached in HandleGameSaveManagerOnSaved;
            // if OnSaved never fires they stay attached.
            GameSaveManager.OnSaved += HandleGameSaveManagerOnSaved;
            GameSaveManager.OnGameSaveManagerProgress += HandleGameSaveManagerOnGameSaveManagerProgress;
            gsm.Save(true);
        }
    }

    void HandleGameSaveManagerOnGameSaveManagerProgress(float progress)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(string.Format("... {0}", progress));
        }
    }

    void HandleGameSaveManagerOnSaved()
    {
        GameSaveManager.OnSaved -= HandleGameSaveManagerOnSaved;
        GameSaveManager.OnGameSaveManagerProgress -= HandleGameSaveManagerOnGameSaveManagerProgress;

        if (Debug.isDebugBuild)
        {
            Debug.Log("auto-save complete.");
        }
    }
}
