using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the game's strings by their number tag, from the string table under Resources (one "tag=text" a
/// line).
/// </summary>
public class LocalizationManager : MonoBehaviour
{
	/// <summary> Name of the string table under Resources. </summary>
	public string tableName = "localization";

	private Dictionary<int, string> strings = new Dictionary<int, string>();

	/// <summary> The scene's localization manager. </summary>
	public static LocalizationManager instance { get; private set; }

	private void Awake()
	{
		instance = this;
	}

	/// <summary> Loads the string table. </summary>
	public void Initialize()
	{
		strings.Clear();
		TextAsset table = Resources.Load(tableName) as TextAsset;
		if (table == null)
		{
			Debug.LogError("LocalizationManager: no string table " + tableName);
			return;
		}
		foreach (string line in table.text.Split('\n'))
		{
			int split = line.IndexOf('=');
			if (split > 0)
				strings[int.Parse(line.Substring(0, split))] = line.Substring(split + 1).TrimEnd('\r');
		}
	}

	/// <summary> The string of a tag, empty when the table has none. </summary>
	public string Get(int tag)
	{
		string text;
		if (strings.TryGetValue(tag, out text))
			return text;
		Debug.LogWarning("LocalizationManager: no string for tag " + tag);
		return string.Empty;
	}
}
