using UnityEngine;

/// <summary>
/// The player's graphics setting: sets the engine's quality level and keeps the choice in PlayerPrefs,
/// applied again when it wakes.
/// </summary>
public class QualityManager : MonoBehaviour
{
	/// <summary> The engine's quality levels, in the engine's order. </summary>
	public enum GraphicSetting { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	private const string KEY = "graphic-setting";

	/// <summary> The scene's QualityManager, or null. </summary>
	public static QualityManager Instance { get; private set; }

	public GraphicSetting CurrentGraphicSetting { get; private set; }

	void Awake()
	{
		Instance = this;

		if (PlayerPrefs.HasKey(KEY))
			ApplyGraphicSetting((GraphicSetting)PlayerPrefs.GetInt(KEY), true);
		else
			CurrentGraphicSetting = (GraphicSetting)QualitySettings.GetQualityLevel();
	}

	public void ApplyGraphicSetting(GraphicSetting setting, bool applyExpensiveChanges)
	{
		CurrentGraphicSetting = setting;
		QualitySettings.SetQualityLevel((int)setting, applyExpensiveChanges);
		PlayerPrefs.SetInt(KEY, (int)setting);
	}
}
