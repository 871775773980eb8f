using UnityEngine;

/// <summary>
/// Performs an action if the player's level satisfies a condition. If the player's current level
/// matches the condition, the object this component is attached to will be enabled when action is Enable,
/// or disabled when action is Disable.
/// 
/// This utility componenet has the ability to use a HISTORICAL player. If the player reference is not found, this script
/// will subscribe to the OnPlayerSpawned handler in Player to check once the new player object spawns.
/// </summary>
public class QualifiedByPlayerLevel : MonoBehaviour {

    public enum Action { Disable, Enable };
    public enum Operation { LessThan, GreaterThan };

    public Action action;
	public Operation levelIs;
	public int what;
	
	// Use this for initialization
	void OnEnable () {
        // When what is 1 or less, the component removes itself without acting.
        if (what > 1) // if we don't have a level >= 2, don't even bother because nothing will change
		{
			Player player = FindObjectOfType(typeof(Player)) as Player;
			if (player != null) { // found player
				Qualify(player);
			}
			else { // player is null, means he hasn't spawned yet
				// as a result, disable this object so players don't experience any delays
                if (action == Action.Enable) {
				    // Enable targets stay hidden until the player is known. Disable targets stay
				    // visible meanwhile.
				    gameObject.SetActiveRecursively(false);
                }
				Player.OnPlayerSpawned += HandlePlayerOnPlayerSpawned;
			}
		}
		else {
			Destroy(this);
		}
	}
	
	private void Qualify(Player player) {
        switch (levelIs)
        {
            case Operation.LessThan:
                // The comparisons are strict. With what = 3, LessThan matches levels below 3 and
                // GreaterThan matches levels above 3, so level 3 matches neither. When nothing
                // matches, the object is left as it is.
                if (player.Level < what)
                {
                    gameObject.SetActiveRecursively(action == Action.Enable);
                }
                break;
            case Operation.GreaterThan:
                if (player.Level > what)
                {
                    gameObject.SetActiveRecursively(action == Action.Enable);
                }
                break;
        }
		// The check runs once, and the component removes itself whatever the result.
		Destroy(this);
	}
	
	private void HandlePlayerOnPlayerSpawned(Player player) {
		// Unsubscribe first, because the static event would otherwise keep calling this destroyed
		// component.
		Player.OnPlayerSpawned -= HandlePlayerOnPlayerSpawned;
		Qualify(player);
	}
}
