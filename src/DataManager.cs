using UnityEngine;
using System.IO;

/// <summary>
/// The game's saved values. They are kept in PlayerPrefs under the same keys, so callers without a
/// DataManager read and write PlayerPrefs directly; PlayerPrefs.Save writes them to disk.
/// </summary>
public class DataManager : MonoBehaviour
{
	/// <summary> The scene's DataManager, or null. </summary>
	public static DataManager instance { get; private set; }

	/// <summary> True once LoadProgress has run. </summary>
	public bool IsReady { get; private set; }

	void Awake()
	{
		instance = this;
	}

	/// <summary> The folder the game's files are written to. </summary>
	public static string GetDocumentsPath()
	{
		return Application.persistentDataPath;
	}

	/// <summary>
	/// Makes the GameData folder in the documents path; PlayerPrefs reads the saved values from disk on first use.
	/// </summary>
	public void LoadProgress()
	{
		Directory.CreateDirectory(GetDocumentsPath() + "/GameData");
		IsReady = true;
	}

	public int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public float GetFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	/// <summary> The string under key, or defaultValue ("" unless given) when there is none. </summary>
	public string GetString(string key, string defaultValue = "")
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
}
