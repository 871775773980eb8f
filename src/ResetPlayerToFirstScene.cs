using UnityEngine;

/// <summary>
/// A convenience utility that will reset the player's progress to the first scene.
/// </summary>
public class ResetPlayerToFirstScene : MonoBehaviour {

	private void ResetPlayerToFirstSceneNow() {
		GameObject pgo = Player.instanceGO;
		Player p = pgo.GetComponentInChildren<Player>();
		// This overwrites the stored progress with "infiltration" and saves it at once.
		p.Progress = "infiltration";
		p.Save();
	}
	
}
