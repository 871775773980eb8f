using UnityEngine;

/// <summary>
/// Keeps the player's glory points, saved in DataManager.
/// </summary>
public class GloryManager : MonoBehaviour
{
	public const string KEY_GLORY = "glory";

	public int gloryPoints;

	/// <summary> The scene's glory manager, or null when it has none. </summary>
	public static GloryManager instance { get; private set; }

	private void Awake()
	{
		instance = this;
	}

	/// <summary> Restores the saved glory points. </summary>
	public void LoadFromLocal()
	{
		gloryPoints = DataManager.instance.GetInt(KEY_GLORY, 0);
	}
}
