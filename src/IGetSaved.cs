using UnityEngine;

/// <summary>
/// An object whose data the GameSaveManager saves: Save writes it to the DataManager, Load reads it back.
/// </summary>
public interface IGetSaved
{
	void Save();
	void Load();
}
